/*
 * Central singleton that owns the game's manager objects and drives them. Awake creates them; the
 * Manager base constructor registers each one derived from it, and Subscribe sorts it into
 * per-frame, scene-start and scene-loaded callback arrays by the interfaces it implements. When
 * Unity loads a scene the scene-loaded hooks run at once, while scene start is deferred to the
 * next Update. That Update loads and restarts the level in the Game scene before calling the
 * scene-start hooks. Crash and EndLevel move a run from playing to the continue screen or the
 * ended state, saving stats and sending analytics.
 */
using GameAnalyticsSDK;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    public enum GameState
    {
        Playing,
        Ended,
        Menu
    }
    public GameState State = GameState.Menu;

    public LevelManager Level;
    public CarManager Car;
    public StatsManager Stats;
    public AudioManager Audio;
    public UserManager User;
    public UIManager UI;
    public ChallengeManager Challenge;
    public StoreManager Store;
    public ResourcesManager Resources;
    public AdsManager Ads;

    /// <summary>
    /// Arrays start empty rather than null, so the loops in Update and OnSceneLoaded need no null
    /// check before anything subscribes.
    /// </summary>
    private IUpdate[] _onUpdate = new IUpdate[0];
    private ISceneStart[] _onSceneStart = new ISceneStart[0];
    private ISceneLoaded[] _onSceneLoaded = new ISceneLoaded[0];

    private int _slowFrameCount;
    private bool _slowFrameWarned;

    /// <summary>
    /// Set by the scene-loaded callback and cleared once the next Update has run the scene-start
    /// work.
    /// </summary>
    private bool _sceneChanged;

    protected GameManager() { }

    /// <summary>
    /// Each array is copied to a list, extended and rebuilt, so one manager can land in all three
    /// arrays; nothing stops the same manager being added twice.
    /// </summary>
    public void Subscribe(Manager manager)
    {
        if (manager is IUpdate)
        {
            List<IUpdate> temp = _onUpdate.ToList();
            temp.Add((IUpdate)manager);
            _onUpdate = temp.ToArray();
        }
        if (manager is ISceneStart)
        {
            List<ISceneStart> temp = _onSceneStart.ToList();
            temp.Add((ISceneStart)manager);
            _onSceneStart = temp.ToArray();
        }
        if (manager is ISceneLoaded)
        {
            List<ISceneLoaded> temp = _onSceneLoaded.ToList();
            temp.Add((ISceneLoaded)manager);
            _onSceneLoaded = temp.ToArray();
        }
    }

    private void Update()
    {
        // Scene-start work runs before this frame's per-frame updates, and GameManager's own
        // SceneStart runs before the subscribers' hooks, so they see the level already loaded and
        // restarted.
        if (_sceneChanged)
        {
            SceneStart();

            foreach (ISceneStart sceneStart in _onSceneStart)
            {
                sceneStart.OnSceneStart();
            }

            _sceneChanged = false;
        }

        foreach (IUpdate update in _onUpdate)
        {
            update.OnUpdate();
        }

        OnUpdate();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (ISceneLoaded sceneLoaded in _onSceneLoaded)
        {
            sceneLoaded.OnSceneLoaded();
        }

        // Deferred so scene start happens in Update instead of inside the load callback.
        _sceneChanged = true;
    }

    private void OnSceneUnloaded(Scene scene)
    {
    }

    private void Awake()
    {
        // Created before the managers, since their constructors run inside this Awake.
        GameSparksManager.Instance.Instantiate();
        // Construction order here is also the order in which each callback array is filled, and so
        // the order the hooks run.
        Stats = new StatsManager();
        Level = new LevelManager();
        Car = new CarManager();
        Audio = new AudioManager();
        User = new UserManager();
        UI = new UIManager();
        Challenge = new ChallengeManager();
        Store = new StoreManager();
        Resources = new ResourcesManager();
        Ads = new AdsManager();

        
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
        //Detect quality if never played
        if (!Stats.GetPlayerPrefBool("QualityDetected"))
        {
            // Runs only while the QualityDetected flag is unset: the device score picks a quality
            // level from 0 to 4, one step for each of 10, 15, 20 and 25 it exceeds; e.g. a score
            // of 18 gives level 2. The flag saved afterwards skips this on later launches.
            GameObject deviceRating = Instantiate(UnityEngine.Resources.Load<GameObject>("DeviceRating"), Vector3.zero, Quaternion.identity);
            eageramoeba.DeviceRating.DeviceRating rating = deviceRating.GetComponent<eageramoeba.DeviceRating.DeviceRating>();

            rating.DetectScore();
            int qualityLevel = 0;
            if (rating.totalScore > 10)
            {
                qualityLevel = 1;
            }
            if (rating.totalScore > 15)
            {
                qualityLevel = 2;
            }
            if (rating.totalScore > 20)
            {
                qualityLevel = 3;
            }
            if (rating.totalScore > 25)
            {
                qualityLevel = 4;
            }
            QualitySettings.SetQualityLevel(qualityLevel);

            Stats.SetPlayerPref("QualityDetected", true);
        }
    }

    private void OnUpdate()
    {
        // The Intro scene is left on its first update by loading the Menu scene.
        if (SceneManager.GetActiveScene().name == "Intro")
        {
            SceneManager.LoadScene("Menu");
        }

        if (SceneManager.GetActiveScene().name == "Game" && Car.CarControl != null && Car.CarControl.Driving)
        {
            // Below 20 frames per second means a frame longer than 0.05 seconds; 41 such frames in
            // a row are needed, and the warning is shown at most once while this manager lives.
            if (1f / Time.deltaTime < 20f)
            {
                _slowFrameCount++;
            }
            else
            {
                _slowFrameCount = 0;
            }
            if (_slowFrameCount > 40 && !_slowFrameWarned)
            {
                UI.ShowNotification(I2.Loc.ScriptLocalization.Game.Notification_Title_GameSlow, I2.Loc.ScriptLocalization.Game.Notification_Msg_GameSlow, UI.GoToSettings);
                _slowFrameWarned = true;
            }
        }
        else
        {
            // Away from driving in the Game scene, slow frames do not accumulate.
            _slowFrameCount = 0;
        }
    }

    private void SceneStart()
    {
        if (SceneManager.GetActiveScene().name == "Game")
        {
            Level.LoadLevel();
            RestartLevel();
            _slowFrameCount = 0;
        }
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Menu");
        }
        if (SceneManager.GetActiveScene().name == "Level Selection")
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Drift");
        }
        if (SceneManager.GetActiveScene().name == "Garage")
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Garage");
        }
    }

    /// <summary>
    /// Resets the HUD, score and car, shows a title for career or endless mode, and marks the state
    /// as Playing.
    /// </summary>
    public void RestartLevel()
    {
        UI.HUD.ResetHUD();
        Stats.ResetScore();
        Car.Restart();
        if (Level.GameMode == Enums.GameMode.Career)
        {
            UI.HUD.ShowTitle(string.Format(I2.Loc.ScriptLocalization.Game.Level, Level.CurrentLevel));
        }
        if (Level.GameMode == Enums.GameMode.Endless)
        {
            UI.HUD.ShowTitle(I2.Loc.ScriptLocalization.Menu.Endless);
        }
        State = GameState.Playing;
    }

    public void Crash()
    {
        // A continue is offered only when one is available and the user is online; the car stops
        // but State stays Playing until EndLevel runs.
        if (Car.ContinueAvailable && User.InternetConnection)
        {
            Car.Stop();
            UI.HUD.ShowContinueScreen();
        }
        else
        {
            GameManager.Instance.EndLevel();
        }
    }

    public void EndLevel(bool crash = true)
    {
        if (crash)
        {
            Car.Stop();
        }
        else
        {
            Car.Finish();
        }

        UI.HUD.EndLevel(crash);
        // HUD.LoadLeaderboards is handed to SaveLevelStats as a callback.
        Stats.SaveLevelStats(crash, UI.HUD.LoadLeaderboards);

        State = GameState.Ended;

        if (crash && Level.CurrentEnvironment == Enums.Environment.Desert && Car.CarPrefab == "Car-Chariot")
        {
            User.UnlockAchievement("Driftwood");
        }

        if (!crash && Level.GameMode == Enums.GameMode.Career)
        {
            // D3 pads the level number to three digits, so level 7 is reported as "Level 007".
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Career", "Level " + Level.CurrentLevel.ToString("D3"));
        }
        // Each milestone reached sends its own event, so a run of 12 corners sends the events for
        // 1, 2, 3, 4, 5 and 10.
        if (Level.GameMode == Enums.GameMode.Endless && Stats.Corners > 0)
        {
            if (Stats.Corners >= 1)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Endless", Level.Difficulty.ToString(), "Corner 1");
            }
            if (Stats.Corners >= 2)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Endless", Level.Difficulty.ToString(), "Corner 2");
            }
            if (Stats.Corners >= 3)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Endless", Level.Difficulty.ToString(), "Corner 3");
            }
            if (Stats.Corners >= 4)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Endless", Level.Difficulty.ToString(), "Corner 4");
            }
            if (Stats.Corners >= 5)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Endless", Level.Difficulty.ToString(), "Corner 5");
            }
            if (Stats.Corners >= 10)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Endless", Level.Difficulty.ToString(), "Corner 10");
            }
            if (Stats.Corners >= 20)
            {
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Endless", Level.Difficulty.ToString(), "Corner 20");
            }
        }
    }
}
