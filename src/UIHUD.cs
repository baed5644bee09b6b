using GameSparks.Core;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// In-game HUD. It shows the running score and currency, and the driver-assist state. It routes
/// end-of-level buttons, and any player with at least 100 coins goes to the Unlock screen with a
/// return path. It picks the finish screen matching the game mode, and handles paying gems to
/// continue after a crash.
/// </summary>
public class UIHUD : MonoBehaviour
{
    public Text ScoreCounter;

    public Transform StreetHUD;

    public UITutorial Tutorial;

    [SerializeField]
    private Text _totalScore;

    [SerializeField]
    private UIFinishScreen _finishScreen;

    [SerializeField]
    private UIFinishScreenEndless _finishScreenEndless;

    [SerializeField]
    private UIFinishScreenChallenge _finishScreenChallenge;

    [SerializeField]
    private Text _finalScore;

    private CanvasGroup _streetHUDCanvasGroup;

    [SerializeField]
    private Animator _titleCard;

    [SerializeField]
    private Text _titleCardTitle;

    [SerializeField]
    private Text _titleCardGameMode;

    [SerializeField]
    private Text _coinsAmount;

    [SerializeField]
    private Text _gemAmount;

    private int _coinsCurrent;

    [SerializeField]
    private GameObject _continueScreen;

    [SerializeField]
    private GameObject _gemStore;

    [SerializeField]
    private GameObject[] _showOnMobile;

    [SerializeField]
    private GameObject[] _showOnDesktop;

    [SerializeField]
    private Animator _driverAssistArrows;

    [SerializeField]
    private Image _driverAssist;

    private Color _driverColor;

    private Color _colorGrey = new Color(0.8f, 0.8f, 0.8f, 1.0f);

    /// <summary>
    /// Besides the counter text, this sets the street HUD's opacity in proportion to the score. For
    /// example, 0 hides it, 10 gives 0.6, and about 17 reaches full opacity.
    /// </summary>
    public int Score
    {
        set
        {
            ScoreCounter.text = value.ToString();

            _streetHUDCanvasGroup.alpha = value * 0.06f;
        }
    }

    public void ExitToMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    public void DriverAssistBlink()
    {
        _driverAssistArrows.SetTrigger("Blink");
    }

    private void Awake()
    {
        _streetHUDCanvasGroup = StreetHUD.GetComponent<CanvasGroup>();
        // The inspector colour is kept so that turning driver assist back on restores it.
        _driverColor = _driverAssist.color;

        if (GameManager.Instance.Level.OfflineMode)
        {
            _coinsAmount.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        _totalScore.text = GameManager.Instance.Stats.Score.ToString();

        // _coinsCurrent starts at 0, so the first sync after loading only sets the text. A pulse
        // plays only when the balance changes from a non-zero value.
        if (GameManager.Instance.User.Coins != _coinsCurrent)
        {
            if (_coinsCurrent != 0)
            {
                iTween.PunchScale(_coinsAmount.gameObject, Vector3.one * 0.5f, 1.0f);
            }

            _coinsCurrent = GameManager.Instance.User.Coins;
            _coinsAmount.text = GameManager.Instance.User.Coins.ToString();
        }

        _gemAmount.text = GameManager.Instance.User.Gems.ToString();

        if (GameManager.Instance.Car.DriverAssist)
        {
            _driverAssist.color = _driverColor;
        }
        else
        {
            _driverAssist.color = _colorGrey;
        }
    }

    public void ResetHUD()
    {
        _finishScreen.Hide();
    }

    /// <summary>
    /// The 100-coin check is shared with NextLevel, LevelSelection and GoToGarage. Each sends a
    /// player holding at least 100 coins to the Unlock screen, with an UnlockPath saying where to
    /// go afterwards.
    /// </summary>
    public void TryAgain()
    {
        if (GameManager.Instance.User.Coins >= 100)
        {
            GameManager.Instance.UI.UnlockType = Enums.UnlockType.Item;
            GameManager.Instance.UI.UnlockPath = Enums.UnlockPath.PreviousScene;
            GameManager.Instance.UI.Transition("Unlock");
        }
        else
        {
            GameManager.Instance.UI.Transition("Game");
        }
    }

    public void NextLevel()
    {
        if (GameManager.Instance.User.Coins >= 100)
        {
            GameManager.Instance.UI.UnlockType = Enums.UnlockType.Item;
            GameManager.Instance.UI.UnlockPath = Enums.UnlockPath.NextLevel;
            GameManager.Instance.UI.Transition("Unlock");
        }
        else
        {
            GameManager.Instance.Level.LoadNextLevel();
        }
    }

    public void LevelSelection()
    {
        if (GameManager.Instance.User.Coins >= 100)
        {
            GameManager.Instance.UI.UnlockType = Enums.UnlockType.Item;
            GameManager.Instance.UI.UnlockPath = Enums.UnlockPath.LevelSelection;
            GameManager.Instance.UI.Transition("Unlock");
        }
        else
        {
            GameManager.Instance.UI.Transition("Level Selection");
        }
    }

    public void GoToGarage()
    {
        if (GameManager.Instance.User.Coins >= 100)
        {
            GameManager.Instance.UI.UnlockType = Enums.UnlockType.Item;
            GameManager.Instance.UI.UnlockPath = Enums.UnlockPath.Garage;
            GameManager.Instance.UI.Transition("Unlock");
        }
        else
        {
            GameManager.Instance.UI.Transition("Garage");
        }
    }

    /// <summary>
    /// Always opens the Unlock screen, with no coin check, and returns to the previous scene.
    /// </summary>
    public void Unlock()
    {
        GameManager.Instance.UI.UnlockType = Enums.UnlockType.Item;
        GameManager.Instance.UI.UnlockPath = Enums.UnlockPath.PreviousScene;
        GameManager.Instance.UI.Transition("Unlock");
    }

    public void EndLevel(bool crash)
    {
        _finalScore.text = GameManager.Instance.Stats.Score.ToString();
        // Objects tagged as UI popups are destroyed before the finish screen appears.
        GameObject[] popups = GameObject.FindGameObjectsWithTag("UI Popup");

        foreach (GameObject popup in popups)
        {
            Destroy(popup);
        }

        // Endless mode uses a finish screen without the crash flag, Challenge has its own screen,
        // and every other mode uses the default one.
        if (GameManager.Instance.Level.GameMode == Enums.GameMode.Endless)
        {
            _finishScreenEndless.Finish();
        }
        else if (GameManager.Instance.Level.GameMode == Enums.GameMode.Challenge)
        {
            _finishScreenChallenge.Finish(crash);
        }
        else
        {
            _finishScreen.Finish(crash);
        }
    }

    /// <summary>
    /// Leaderboard data is forwarded only in Endless mode; for other modes it is dropped.
    /// </summary>
    public void LoadLeaderboards(List<LeaderboardEntry> entries, LeaderboardEntry first)
    {
        if (GameManager.Instance.Level.GameMode == Enums.GameMode.Endless)
        {
            _finishScreenEndless.LoadLeaderboard(entries, first);
        }
    }

    public void ShowContinueScreen()
    {
        _continueScreen.SetActive(true);
    }

    /// <summary>
    /// Continuing costs 5 gems. Negative AddGems deducts them, and players with fewer than 5 gems
    /// get the gem store instead.
    /// </summary>
    public void Continue()
    {
        if (GameManager.Instance.User.Gems >= 5)
        {
            GameManager.Instance.User.AddGems(-5, DoContinue);
        }
        else
        {
            _gemStore.SetActive(true);
        }
    }

    /// <summary>
    /// The argument only matches the callback signature. The guard covers the case where the HUD or
    /// car is gone by the time the gem callback arrives.
    /// </summary>
    private void DoContinue(string lastViewedItem)
    {
        if (_continueScreen == null || GameManager.Instance.Car == null)
        {
            return;
        }

        _continueScreen.SetActive(false);
        GameManager.Instance.Car.Continue();
    }

    public void SkipContinue()
    {
        GameManager.Instance.EndLevel(true);
    }

    public void ToggleDriverAssist()
    {
        // Toggling is ignored while an ad is showing or when no car exists. The new value is saved
        // to PlayerPrefs and confirmed with a notification.
        if (GameManager.Instance.Car != null && !GameManager.Instance.Ads.IsShowing())
        {
            GameManager.Instance.Car.DriverAssist = !GameManager.Instance.Car.DriverAssist;
            GameManager.Instance.Stats.SetPlayerPref("DriverAssist", GameManager.Instance.Car.DriverAssist);

            if (GameManager.Instance.Car.DriverAssist)
            {
                GameManager.Instance.UI.ShowNotification(ScriptLocalization.Game.Notification_Title_DriverAssistOn, ScriptLocalization.Game.Notification_Msg_DriverAssistOn, null);
            }
            else
            {
                GameManager.Instance.UI.ShowNotification(ScriptLocalization.Game.Notification_Title_DriverAssistOff, ScriptLocalization.Game.Notification_Msg_DriverAssistOff, null);
            }
        }
    }

    public void ShowTitle(string title)
    {
        _titleCardTitle.text = title.ToUpper();
        // The subtitle is the localized term "Menu/" plus the difficulty's enum name.
        _titleCardGameMode.text = LocalizationManager.GetTermTranslation("Menu/" + GameManager.Instance.Level.Difficulty.ToString()).ToUpper();

        _titleCard.SetTrigger("Play");
    }
}
