using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the race tests: what the Game scene holds (the HUD with its finish screens, the camera rig, the light
/// pivot and the audio sources), and the race's car and triggers.
/// </summary>
public abstract class RaceTest : GameTest
{
    private const string Hud = "{'name': 'HUD', 'components': [{'type': 'UIHUD', 'ScoreCounter': 'Street/Score', 'StreetHUD': 'Street', 'Tutorial': 'Tutorial', '_totalScore': 'Total', '_finishScreen': 'Finish', '_finishScreenEndless': 'Endless', '_finalScore': 'Final', '_titleCard': 'Title', '_titleCardTitle': 'Title/Name', '_titleCardGameMode': 'Title/Mode', '_coinsAmount': 'Coins', '_gemAmount': 'Gems', '_continueScreen': 'Continue', '_gemStore': 'Gem Store', '_driverAssistArrows': 'Arrows', '_driverAssist': 'Assist'}], 'children': [" +
        "{'name': 'Street', 'components': [{'type': 'CanvasGroup'}], 'children': [{'name': 'Score', 'components': [{'type': 'Text'}]}]}, {'name': 'Total', 'components': [{'type': 'Text'}]}, {'name': 'Final', 'components': [{'type': 'Text'}]}, " +
        "{'name': 'Title', 'components': [{'type': 'Animator'}], 'children': [{'name': 'Name', 'components': [{'type': 'Text'}]}, {'name': 'Mode', 'components': [{'type': 'Text'}]}]}, {'name': 'Coins', 'components': [{'type': 'Text'}]}, {'name': 'Gems', 'components': [{'type': 'Text'}]}, " +
        "{'name': 'Continue', 'active': false}, {'name': 'Gem Store', 'active': false}, {'name': 'Arrows', 'components': [{'type': 'Animator'}]}, {'name': 'Assist', 'components': [{'type': 'Image', 'color': [1, 0.5, 0, 1]}]}, " +
        "{'name': 'Tutorial', 'components': [{'type': 'UITutorial'}, {'type': 'Animator'}, {'type': 'CanvasGroup', 'alpha': 0}]}, " +
        "{'name': 'Finish', 'active': false, 'components': [{'type': 'UIFinishScreen', '_coinsAmount': 'Finish/Coins', '_finalScore': 'Finish/Score', '_buttonNext': 'Finish/Next', '_buttonContinue': 'Finish/Continue', '_buttonLevelSelection': 'Finish/Levels', '_conesContainer': 'Finish/Cones', '_nextCone': 'Finish/Next Cone', '_buttonWatchAd': 'Finish/Ad', '_buttonNextUnlock': 'Finish/Unlock', '_buttonProgressBar': 'Finish/Unlock/Bar', '_buttonCoins': 'Finish/Unlock/Coins', '_tutorial': 'Tutorial', " +
        "'_cones': ['Finish/Cones/1', 'Finish/Cones/2', 'Finish/Cones/3'], '_coneMono': {'resource': 'UI/Avatars/Avatar-1'}, '_coneColor': {'resource': 'UI/Avatars/Avatar-2'}, '_coins': ['Finish/Cones/1/Coin', 'Finish/Cones/2/Coin', 'Finish/Cones/3/Coin']}, {'type': 'Animator'}], 'children': [" +
        "{'name': 'Coins', 'components': [{'type': 'Text'}]}, {'name': 'Score', 'components': [{'type': 'Text'}]}, {'name': 'Next'}, {'name': 'Continue'}, {'name': 'Levels'}, {'name': 'Next Cone', 'components': [{'type': 'Text'}]}, {'name': 'Ad'}, " +
        "{'name': 'Unlock', 'components': [{'type': 'RectTransform'}], 'children': [{'name': 'Bar', 'components': [{'type': 'RectTransform'}]}, {'name': 'Coins', 'components': [{'type': 'Text'}]}]}, " +
        "{'name': 'Cones', 'children': [{'name': '1', 'components': [{'type': 'Image'}], 'children': [{'name': 'Coin'}]}, {'name': '2', 'components': [{'type': 'Image'}], 'children': [{'name': 'Coin'}]}, {'name': '3', 'components': [{'type': 'Image'}], 'children': [{'name': 'Coin'}]}]}]}, " +
        "{'name': 'Endless', 'active': false, 'components': [{'type': 'UIFinishScreenEndless', '_coinsAmount': 'Endless/Coins', '_finalScore': 'Endless/Score', '_leaderboard': 'Endless/Board', '_leaderboardEntryPrefab': 'Endless/Row', '_buttonGlobal': 'Endless/Global', '_buttonLocal': 'Endless/Local', '_buttonSocial': 'Endless/Social', '_colorNormal': [0, 0, 0, 1], '_colorSelected': [1, 1, 1, 1], '_leaderboardFirst': 'Endless/First', " +
        "'_scrollRect': 'Endless', '_buttonWatchAd': 'Endless/Ad', '_buttonNextUnlock': 'Endless/Unlock', '_buttonProgressBar': 'Endless/Unlock/Bar', '_buttonCoins': 'Endless/Unlock/Coins', '_buttonLevelSelection': 'Endless/Levels', '_buttonGarage': 'Endless/Garage'}, {'type': 'Animator'}, {'type': 'ScrollRect'}], 'children': [" +
        "{'name': 'Coins', 'components': [{'type': 'Text'}]}, {'name': 'Score', 'components': [{'type': 'Text'}]}, {'name': 'Board'}, {'name': 'Global', 'components': [{'type': 'Image'}]}, {'name': 'Local', 'components': [{'type': 'Image'}]}, {'name': 'Social', 'components': [{'type': 'Image'}]}, {'name': 'Ad'}, {'name': 'Levels'}, {'name': 'Garage'}, " +
        "{'name': 'Unlock', 'components': [{'type': 'RectTransform'}], 'children': [{'name': 'Bar', 'components': [{'type': 'RectTransform'}]}, {'name': 'Coins', 'components': [{'type': 'Text'}]}]}, " +
        "{'name': 'Row', 'components': [{'type': 'RectTransform'}, {'type': 'UILeaderboardEntry', '_playerName': 'Endless/Row/Name', '_playerRank': 'Endless/Row/Rank', '_playerScore': 'Endless/Row/Score'}], 'children': [{'name': 'Name', 'components': [{'type': 'Text'}]}, {'name': 'Rank', 'components': [{'type': 'Text'}]}, {'name': 'Score', 'components': [{'type': 'Text'}]}]}, " +
        "{'name': 'First', 'components': [{'type': 'UILeaderboardEntry', '_playerName': 'Endless/First/Name', '_playerRank': 'Endless/First/Rank', '_playerScore': 'Endless/First/Score'}], 'children': [{'name': 'Name', 'components': [{'type': 'Text'}]}, {'name': 'Rank', 'components': [{'type': 'Text'}]}, {'name': 'Score', 'components': [{'type': 'Text'}]}]}]}]}";

    private static readonly string[] Scene =
    {
        Hud,
        "{'name': 'Camera Pivot', 'children': [{'name': 'Camera Gimbal', 'children': [{'name': 'Main Camera', 'tag': 'MainCamera', 'components': [{'type': 'Camera'}]}]}]}",
        "{'name': 'LightPivot'}",
        "{'name': 'Audio', 'children': [{'name': 'Engine', 'components': [{'type': 'AudioSource'}]}, {'name': 'Skid', 'components': [{'type': 'AudioSource'}]}]}"
    };

    protected static GameObject HudObject => GameObject.Find("HUD");

    protected static UIHUD HUD => GameManager.Instance.UI.HUD;

    protected static GameObject Car => GameManager.Instance.Car.Car;

    /// <summary>
    /// Registers the Game scene, starts the game and logs in.
    /// </summary>
    protected static void StartRacing()
    {
        Engine.Scene("Game", () =>
        {
            foreach (string json in Scene)
            {
                Engine.Build(json.Replace('\'', '"'));
            }
        });
        SeedCatalogue();
        StartGame();
        LogIn();
    }

    /// <summary>
    /// Picks a level on the level selection screen, as its level button does, and runs until the car drives.
    /// </summary>
    protected static void LoadTrack(int level)
    {
        GameObject screen = new GameObject("Level Selection");
        UILevelSelection selection = screen.AddComponent<UILevelSelection>();
        screen.SetActive(false);
        selection.LoadTrack(level);
        Engine.Run(1.5f);
    }

    protected static string Text(string path)
    {
        return HudObject.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    protected static bool Shown(string path)
    {
        return HudObject.transform.Find(path).gameObject.activeSelf;
    }

    /// <summary>
    /// The trigger of the given tag on the track (the first, or the one in the named chunk), as physics would meet it.
    /// </summary>
    protected static Collider Trigger(string tag, int index = 0)
    {
        GameObject trigger = GameObject.FindGameObjectsWithTag(tag)[index];
        return trigger.GetComponent<Collider>() ?? trigger.AddComponent<Collider>();
    }

    protected static void Enter(Collider trigger)
    {
        Car.SendMessage("OnTriggerEnter", trigger);
    }

    protected static void Exit(Collider trigger)
    {
        Car.SendMessage("OnTriggerExit", trigger);
    }

    protected static void HitWall()
    {
        Car.SendMessage("OnCollisionEnter", new Collision(Trigger("Wall")));
        Engine.Frame();
    }

    /// <summary>
    /// Records, after each physics step of the car's scripts, the drift angle they saw and the score.
    /// </summary>
    protected class Probe : MonoBehaviour
    {
        public readonly System.Collections.Generic.List<float> Angles = new System.Collections.Generic.List<float>();
        public readonly System.Collections.Generic.List<int> Scores = new System.Collections.Generic.List<int>();

        private void FixedUpdate()
        {
            Angles.Add(GetComponent<CarControl>().DriftAngle);
            Scores.Add(GameManager.Instance.Stats.Score);
        }
    }

    protected static int Events(string key)
    {
        return GameSparks.Core.GSBackend.Events.Count(e => e.GetString("eventKey") == key);
    }
}
