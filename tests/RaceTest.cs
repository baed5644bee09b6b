using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Base of the race tests: what the Game scene holds (the HUD with its finish screens, the camera under its gimbal
/// and pivot, the light pivot, the audio sources), and the race's car, triggers and wall hits.
/// </summary>
public abstract class RaceTest : GameTest
{
    // In Json(): single quotes stand for double ones, <Name> for a child holding a Text (<Name:Type> another component),
    // {Name} for an empty child and [Name] for a cone's Image with its coin.
    private const string Scene = "{'name':'HUD','components':[{'type':'UIHUD','ScoreCounter':'Street/Score','StreetHUD':'Street','Tutorial':'Tutorial','_totalScore':'Total','_finishScreen':'Finish','_finishScreenEndless':'Endless','_finalScore':'Final','_titleCard':'Title','_titleCardTitle':'Title/Name','_titleCardGameMode':'Title/Mode','_coinsAmount':'Coins','_gemAmount':'Gems','_continueScreen':'Continue','_gemStore':'Gem Store','_driverAssistArrows':'Arrows','_driverAssist':'Assist'}],'children':[" +
        "{'name':'Street','components':[{'type':'CanvasGroup'}],'children':[<Score>]},<Total>,<Final>,{'name':'Title','components':[{'type':'Animator'}],'children':[<Name>,<Mode>]},<Coins>,<Gems>,{'name':'Continue','active':false},{'name':'Gem Store','active':false},<Arrows:Animator>,{'name':'Assist','components':[{'type':'Image','color':[1,0.5,0,1]}]}," +
        "{'name':'Tutorial','components':[{'type':'UITutorial'},{'type':'Animator'},{'type':'CanvasGroup','alpha':0}]}," +
        "{'name':'Finish','active':false,'components':[{'type':'Animator'},{'type':'UIFinishScreen','_coinsAmount':'Finish/Coins','_finalScore':'Finish/Score','_buttonNext':'Finish/Next','_buttonContinue':'Finish/Continue','_buttonLevelSelection':'Finish/Levels','_nextCone':'Finish/Cone','_buttonWatchAd':'Finish/Ad','_buttonNextUnlock':'Finish/Unlock','_buttonProgressBar':'Finish/Unlock','_buttonCoins':'Finish/Unlock/Coins','_tutorial':'Tutorial'," +
        "'_cones':['Finish/Cones/1','Finish/Cones/2','Finish/Cones/3'],'_coneMono':{'resource':'UI/Avatars/Avatar-1'},'_coneColor':{'resource':'UI/Avatars/Avatar-2'},'_coins':['Finish/Cones/1/Coin','Finish/Cones/2/Coin','Finish/Cones/3/Coin']}],'children':[" +
        "<Coins>,<Score>,{Next},{Continue},{Levels},<Cone>,{Ad},{'name':'Unlock','components':[{'type':'RectTransform'}],'children':[<Coins>]},{'name':'Cones','children':[[1],[2],[3]]}]}," +
        "{'name':'Endless','active':false,'components':[{'type':'Animator'},{'type':'UIFinishScreenEndless','_coinsAmount':'Endless/Coins','_finalScore':'Endless/Score','_leaderboard':'Endless/Board','_leaderboardEntryPrefab':'Endless/Row','_buttonGlobal':'Endless/Global','_buttonLocal':'Endless/Local','_buttonSocial':'Endless/Social','_leaderboardFirst':'Endless/First','_scrollRect':'Endless/Board'," +
        "'_buttonWatchAd':'Endless/Ad','_buttonNextUnlock':'Endless/Unlock','_buttonProgressBar':'Endless/Unlock','_buttonCoins':'Endless/Unlock/Coins','_buttonLevelSelection':'Endless/Levels','_buttonGarage':'Endless/Garage'}],'children':[" +
        "<Coins>,<Score>,<Board:ScrollRect>,<Global:Image>,<Local:Image>,<Social:Image>,{Ad},{Levels},{Garage},{'name':'Unlock','components':[{'type':'RectTransform'}],'children':[<Coins>]}," +
        "{'name':'Row','components':[{'type':'RectTransform'},{'type':'UILeaderboardEntry','_playerName':'Endless/Row/Name','_playerRank':'Endless/Row/Rank','_playerScore':'Endless/Row/Score'}],'children':[<Name>,<Rank>,<Score>]}," +
        "{'name':'First','components':[{'type':'UILeaderboardEntry','_playerName':'Endless/First/Name','_playerRank':'Endless/First/Rank','_playerScore':'Endless/First/Score'}],'children':[<Name>,<Rank>,<Score>]}]}]}|" +
        "{'name':'Camera Pivot','children':[{'name':'Camera Gimbal','children':[{'name':'Main Camera','tag':'MainCamera','components':[{'type':'Camera'}]}]}]}|{'name':'LightPivot'}|" +
        "{'name':'Audio','children':[<Engine:AudioSource>,<Skid:AudioSource>]}";

    protected static GameObject HudObject => GameObject.Find("HUD");

    protected static UIHUD HUD => GameManager.Instance.UI.HUD;

    protected static GameManager Game => GameManager.Instance;

    protected static GameObject Car => GameManager.Instance.Car.Car;

    protected static string Json(string json)
    {
        json = Regex.Replace(json, "<([^>:]+)>", "<$1:Text>");
        json = Regex.Replace(json, "<([^>:]+):(\\w+)>", "{'name':'$1','components':[{'type':'$2'}]}");
        json = Regex.Replace(json, @"\{(\w+)\}", "{'name':'$1'}");
        json = Regex.Replace(json, @"\[(\w+)\]", "{'name':'$1','components':[{'type':'Image'}],'children':[{'name':'Coin'}]}");
        return json.Replace('\'', '"');
    }

    /// <summary>
    /// Registers the Game scene, starts the game and logs in.
    /// </summary>
    protected static void StartRacing()
    {
        Engine.Scene("Game", () => Json(Scene).Split('|').ToList().ForEach(json => Engine.Build(json)));
        SeedCatalogue();
        StartGame();
        LogIn();
    }

    /// <summary>
    /// Picks a level on the level selection screen as its buttons do (the screen kept inactive, so its Start does not
    /// look for the panels it would hold), and runs until the car drives.
    /// </summary>
    protected static void LoadTrack(int level)
    {
        GameObject screen = new GameObject("Level Selection");
        UILevelSelection selection = screen.AddComponent<UILevelSelection>();
        screen.SetActive(false);
        selection.LoadTrack(level);
        Engine.Run(1.5f);
    }

    protected static string Text(string path) => HudObject.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    protected static bool Shown(string path) => HudObject.transform.Find(path).gameObject.activeSelf;

    /// <summary>
    /// The index-th trigger of the tag on the track, with the collider physics would hand over.
    /// </summary>
    protected static Collider Trigger(string tag, int index = 0)
    {
        GameObject trigger = GameObject.FindGameObjectsWithTag(tag)[index];
        return trigger.GetComponent<Collider>() ?? trigger.AddComponent<Collider>();
    }

    protected static void Enter(Collider trigger) => Car.SendMessage("OnTriggerEnter", trigger);

    protected static void Exit(Collider trigger) => Car.SendMessage("OnTriggerExit", trigger);

    protected static void HitWall()
    {
        Car.SendMessage("OnCollisionEnter", new Collision(Trigger("Wall")));
        Engine.Frame();
    }

    /// <summary>
    /// Records, after each physics step of the car's own scripts, the drift angle they saw and the score.
    /// </summary>
    protected class Probe : MonoBehaviour
    {
        public readonly List<float> Angles = new List<float>();
        public readonly List<int> Scores = new List<int>();

        private void FixedUpdate()
        {
            Angles.Add(GetComponent<CarControl>().DriftAngle);
            Scores.Add(GameManager.Instance.Stats.Score);
        }
    }
}
