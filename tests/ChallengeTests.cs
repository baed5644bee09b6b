/*
 * Challenge screen and challenge race tests built from small JSON scenes: Screen for the Challenge
 * scene and the Game entries for the race, registered by Scenes so that UI transitions can load
 * them by name. Each test starts the game, usually logs in, and seeds GSBackend with challenges,
 * friends or script data. It then opens the screen and acts on rows, popups and dialogs, reading
 * results from the backend's challenges and requests and from the events sent. Lists counts
 * ListChallengeRequest calls, so a rise shows the screen reloaded.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Map = System.Collections.Generic.Dictionary<string, object>;

public class ChallengeTests : GameTest
{
    /// <summary>
    /// JSON for an object holding one Text, written with single quotes that callers turn into
    /// double quotes before building.
    /// </summary>
    private static string T(string name) => "{'name':'" + name + "','components':[{'type':'Text'}]}";

    /// <summary>
    /// The screen's fields name child paths. The Popup starts inactive with its Length slider at
    /// 6.7, and the inactive Prefabs object holds the row, friend and new-challenge templates.
    /// Quotes are replaced once, here.
    /// </summary>
    private static readonly string Screen = ("{'name':'Challenge Screen','components':[{'type':'UIChallengeManager','_challengeContainer':'Challenges'," +
        "'_friendsContainer':'Friends','_challengePrefab':'Prefabs/Row','_friendPrefab':'Prefabs/Friend','_newChallengePrefab':'Prefabs/New'," +
        "'_challengePopup':'Popup','_friendConnectFB':'Friends/ConnectFB','_friendInviteFB':'Friends/InviteFB','_coinsAmount':'Coins'," +
        "'_sliderLength':'Popup/Length','_labelDifficulty':'Popup/Difficulty','_labelEnvironment':'Popup/Environment'}],'children':[" +
        "{'name':'Challenges'},{'name':'Friends','children':[{'name':'ConnectFB'},{'name':'InviteFB'}]}," + T("Coins") + "," +
        "{'name':'Popup','active':false,'children':[{'name':'Length','components':[{'type':'Slider','value':6.7}]}," +
        T("Difficulty") + "," + T("Environment") + "]}," +
        "{'name':'Prefabs','active':false,'children':[{'name':'New'}," +
        "{'name':'Row','components':[{'type':'UIChallenge','_textVersus':'Prefabs/Row/Versus','_textScore':'Prefabs/Row/Score'," +
        "'_textStatus':'Prefabs/Row/Status','_textMessage':'Prefabs/Row/Message'},{'type':'Animator'}]," +
        "'children':[" + T("Versus") + "," + T("Score") + "," + T("Status") + "," + T("Message") + "]}," +
        "{'name':'Friend','components':[{'type':'UIFriend','_name':'Prefabs/Friend/Name','_platform':'Prefabs/Friend/Name'," +
        "'_displayPicture':'Prefabs/Friend'},{'type':'Image'}],'children':[" + T("Name") + "]}]}]}").Replace('\'', '"');

    /// <summary>
    /// The race needs a camera rig, light pivot and engine and skid audio. The HUD's challenge
    /// finish points at Result, where several fields share one Text, Message. Quotes are replaced
    /// when Scenes builds each entry.
    /// </summary>
    private static readonly string[] Game =
    {
        "{'name':'Pivot','children':[{'name':'Gimbal','children':[{'name':'Main Camera','tag':'MainCamera','components':[{'type':'Camera'}]}]}]}",
        "{'name':'LightPivot'}",
        "{'name':'Audio','children':[{'name':'Engine','components':[{'type':'AudioSource'}]},{'name':'Skid','components':[{'type':'AudioSource'}]}]}",
        "{'name':'HUD','components':[{'type':'UIHUD','ScoreCounter':'Score','StreetHUD':'Street','_totalScore':'Score','_finishScreen':'Finish'," +
        "'_finishScreenChallenge':'Result','_finalScore':'Score','_coinsAmount':'Score','_gemAmount':'Score','_driverAssist':'Assist'}],'children':[" +
        T("Score") + ",{'name':'Street','components':[{'type':'CanvasGroup'}]},{'name':'Assist','components':[{'type':'Image'}]}," +
        "{'name':'Finish','active':false,'components':[{'type':'UIFinishScreen'}]}," +
        "{'name':'Result','active':false,'components':[{'type':'UIFinishScreenChallenge'," +
        "'_coinsAmount':'Result/Message','_finalScore':'Result/Message','_message':'Result/Message','_buttonContinue':'Result/Continue'," +
        "'_buttonTryAgain':'Result/TryAgain','_buttonExit':'Result/Continue','_iconWin':'Result/Win','_iconLose':'Result/Lose'},{'type':'Animator'}]," +
        "'children':[" + T("Message") + ",{'name':'Continue'},{'name':'TryAgain'},{'name':'Win'},{'name':'Lose'}]}]}"
    };

    /// <summary>
    /// Challenge script data: the score to beat, the winner's id or null, and the level chunks,
    /// difficulty and environment to race.
    /// </summary>
    private static Map Data(int score, string winner = null) => new Map
    {
        ["Score"] = score, ["WinningPlayer"] = winner,
        ["ChallengeData"] = new Map { ["Level"] = new List<string> { "Straight", "Corner-Left" }, ["Difficulty"] = "Amateur", ["Environment"] = "Desert" }
    };

    /// <summary>
    /// A completed challenge where player-1 is both challenger and winner at 300, in the shape the
    /// ActiveChallenges script data uses.
    /// </summary>
    private static Map Completed() => new Map
    {
        ["challengeId"] = "c4", ["state"] = "COMPLETE", ["challenger"] = new Map { ["id"] = "player-1", ["name"] = "Me" },
        ["challenged"] = new List<Map> { new Map { ["id"] = "f2", ["name"] = "Bob" } }, ["scriptData"] = Data(300, "player-1")
    };

    private static int Lists() => GSBackend.Requests.Count(request => request.GetString("@class") == ".ListChallengeRequest");

    /// <summary>
    /// Registers the scenes before the transition; 0.1 s lets the scene load and answer its first
    /// list request.
    /// </summary>
    private static void OpenScreen()
    {
        Scenes();
        GameManager.Instance.UI.Transition("Challenge");
        Engine.Run(0.1f);
    }

    private static void Scenes()
    {
        Engine.Scene("Challenge", () => Engine.Build(Screen));
        Engine.Scene("Game", () => Game.ToList().ForEach(json => Engine.Build(json.Replace('\'', '"'))));
    }

    /// <summary>
    /// Only children with a UIChallenge count, so the new-challenge entry is left out.
    /// </summary>
    private static UIChallenge[] Rows() => GameObject.Find("Challenges").transform.Cast<Transform>()
        .Select(row => row.GetComponent<UIChallenge>()).Where(row => row != null).ToArray();

    private static GameObject Connect() => Object.FindObjectOfType<UIChallengeManager>().transform.Find("Friends/ConnectFB").gameObject;

    private static string Label(Component owner, string name) => owner.transform.Find(name).GetComponent<Text>().text;

    [Fact]
    public void ScreenListsOpenAndCompletedChallengesAndTheFriends()
    {
        // Before login the list cannot load, and a dialog says so.
        StartGame();
        OpenScreen();
        Assert.StartsWith("Could not load the challenges", Object.FindObjectOfType<UIDialog>().Message.text);
        LogIn();
        // c1 is both added and listed in ActiveChallenges yet appears once, and c3, added without
        // script data, gets no row. The rows read c1 as YOUR TURN at 120, c2 as WAITING at 80 and
        // c4 as YOU WON at 300.
        GSBackend.AddChallenge("c1", "RUNNING", "f1", "Ann", "player-1", "Me", "player-1", Data(120));
        GSBackend.AddChallenge("c2", "ISSUED", "player-1", "Me", "f2", "Bob", "f2", Data(80));
        GSBackend.AddChallenge("c3", "RUNNING", "f1", "Ann", "player-1", "Me", "player-1");
        GSBackend.ScriptData["ActiveChallenges"] = new List<Map>
        {
            Completed(), new Map { ["challengeId"] = "c1", ["state"] = "RUNNING" }
        };
        OpenScreen();

        Assert.Equal(new[] { "YOUR TURN|120|Vs Ann", "WAITING|80|Vs Bob", "YOU WON|300|Vs Bob" },
            Rows().Select(row => Label(row, "Status") + "|" + Label(row, "Score") + "|" + Label(row, "Versus")));
        // The new-challenge entry comes fourth, after the three rows.
        Assert.Equal("New(Clone)", GameObject.Find("Challenges").transform.GetChild(3).name);
        // With no friends the connect button shows.
        Assert.True(Connect().activeSelf);

        GSBackend.AddFriend("f1", "Ann");
        // Once a friend exists, reloading friends hides connect, shows invite and lists the name
        // in capitals.
        Object.FindObjectOfType<UIChallengeManager>().GetFriends();
        Engine.Frame();
        Assert.False(Connect().activeSelf);
        Assert.True(Connect().transform.parent.Find("InviteFB").gameObject.activeSelf);
        Assert.Equal("ANN", Object.FindObjectOfType<UIFriend>().transform.Find("Name").GetComponent<Text>().text);
    }

    [Fact]
    public void NewChallengeIsRacedAsLevelMinusTenThenCreatedWithTheScore()
    {
        // A friend's CreateChallenge opens the popup, and one step each of NextDifficulty and
        // PreviousEnvironment gives AMATEUR ASIA.
        StartGame();
        LogIn();
        GSBackend.AddFriend("f1", "Ann");
        OpenScreen();
        UIChallengeManager screen = Object.FindObjectOfType<UIChallengeManager>();
        Object.FindObjectOfType<UIFriend>().CreateChallenge();
        screen.NextDifficulty();
        screen.PreviousEnvironment();
        Assert.True(screen.transform.Find("Popup").gameObject.activeSelf);
        Assert.Equal("AMATEUR ASIA", Label(screen, "Popup/Difficulty") + " " + Label(screen, "Popup/Environment"));

        // The challenge is raced as level -10 on 8 chunks, while the data sent later lists 6 level
        // entries for the slider's 6.7.
        screen.StartChallenge();
        Engine.Run(0.1f);
        Assert.Equal(-10, GameManager.Instance.Level.CurrentLevel);
        Assert.Equal(8, Object.FindObjectsOfType<LevelChunkData>().Length);
        // Ending with true shows YOU MUST FINISH THE TRACK and the Try Again button, and nothing
        // is created yet.
        GameManager.Instance.EndLevel(true);
        UIFinishScreenChallenge result = Object.FindObjectOfType<UIFinishScreenChallenge>();
        Assert.Equal("YOU MUST FINISH THE TRACK", Label(result, "Message"));
        Assert.True(result.transform.Find("TryAgain").gameObject.activeSelf);

        Object.FindObjectOfType<UIHUD>().TryAgain();
        Engine.Run(0.1f);
        // The retry ends with false and 350 points, and Continue then creates the challenge.
        GameManager.Instance.Stats.Score = 350;
        GameManager.Instance.EndLevel(false);
        Object.FindObjectOfType<UIFinishScreenChallenge>().Continue();
        Engine.Run(0.1f);

        Assert.Equal("Challenge", SceneManager.GetActiveScene().name);
        Map created = Assert.Single(GSBackend.Challenges);
        // The new challenge is ISSUED by player-1 with the friend next to play, and its data
        // carries the new id, the score and the chosen settings.
        Assert.Equal("ISSUED player-1 f1", created["state"] + " " + ((Map)created["challenger"])["id"] + " " + created["nextPlayer"]);
        GSData data = Assert.Single(Sent("Challenge_Set_Data"));
        GSData level = data.GetGSData("ChallengeData");
        Assert.Equal("challenge-1 350 Amateur Asia 6", data.GetString("ChallengeId") + " " + data.GetInt("Score") + " " + level.GetString("Difficulty") +
            " " + level.GetString("Environment") + " " + level.GetStringList("Level").Count);
        Assert.Equal("challenge-1", Assert.Single(Sent("Properties")).GetString("ActiveChallenge"));
    }

    [Fact]
    public void ReceivedChallengeKeepsFiveTriesAndSettlesThroughTheTurnScore()
    {
        // Both received challenges ask for 500; the first is raced five times at exactly 500,
        // which does not beat it.
        StartGame();
        LogIn();
        GSBackend.AddChallenge("c1", "ISSUED", "f1", "Ann", "player-1", "Me", "player-1", Data(500));
        GSBackend.AddChallenge("c2", "ISSUED", "f2", "Bob", "player-1", "Me", "player-1", Data(500));
        OpenScreen();
        Rows()[0].PlayChallenge();
        List<string> messages = new List<string>();
        // Try Again runs only from the second pass on, because PlayChallenge started the first
        // run.
        for (int i = 0; i < 5; i++)
        {
            if (i > 0)
            {
                Object.FindObjectOfType<UIHUD>().TryAgain();
            }
            Engine.Run(0.1f);
            GameManager.Instance.Stats.Score = 500;
            GameManager.Instance.EndLevel(false);
            messages.Add(Label(Object.FindObjectOfType<UIFinishScreenChallenge>(), "Message"));
        }
        Assert.Equal(Enums.Environment.Desert, GameManager.Instance.Level.CurrentEnvironment);
        // Each tie counts the tries down from 4, and the fifth run loses the challenge; the race
        // used the challenge's Desert, and no Challenge-c1 key is left in PlayerPrefs.
        Assert.Equal(new[] { "4", "3", "2", "1" }.Select(n => "NOT ENOUGH POINTS: " + n + " TRIES LEFT").Append("CHALLENGE LOST"), messages);
        Assert.False(PlayerPrefs.HasKey("Challenge-c1"));

        // After Continue only c2 has a row, and 501 beats its 500.
        Object.FindObjectOfType<UIFinishScreenChallenge>().Continue();
        Engine.Run(0.1f);
        Assert.Single(Rows()).PlayChallenge();
        Engine.Run(0.1f);
        GameManager.Instance.Stats.Score = 501;
        GameManager.Instance.EndLevel(false);
        Assert.Equal("SCORE BEATEN", Label(Object.FindObjectOfType<UIFinishScreenChallenge>(), "Message"));

        // Both challenges end COMPLETE, with turn scores of 500 and 501; the last Properties keys
        // remove c1 and make c2 active.
        Assert.All(GSBackend.Challenges, challenge => Assert.Equal("COMPLETE", challenge["state"]));
        Assert.Equal(new[] { "c1 500", "c2 501" }, Sent("Challenge_Turn_Score").Select(e => e.GetString("challengeInstanceId") + " " + e.GetInt("Score")));
        Assert.Equal(new[] { "RemoveChallenge c1", "ActiveChallenge c2" }, 
            Sent("Properties").Select(e => e.BaseData.Keys.Last() + " " + e.BaseData.Values.Last()));
    }

    [Fact]
    public void ForfeitWithdrawsAnIssuedChallengeAndForfeitsARunningOneThenReloads()
    {
        // Each pass confirms the Are you sure? dialog, and the row then leaves the list, so the
        // second pass acts on c2.
        StartGame();
        LogIn();
        GSBackend.AddChallenge("c1", "ISSUED", "player-1", "Me", "f1", "Ann", "f1", Data(80));
        GSBackend.AddChallenge("c2", "RUNNING", "player-1", "Me", "f2", "Bob", "f2", Data(90));
        OpenScreen();
        for (int i = 0; i < 2; i++)
        {
            Rows()[0].PlayChallenge();
            UIDialog dialog = Object.FindObjectOfType<UIDialog>();
            Assert.Equal("Are you sure?", dialog.Message.text);
            dialog.Ok();
            Engine.Frame();
        }

        // The issued challenge is withdrawn in the backend, the running one is forfeited by an
        // event, and both are removed from the properties.
        Assert.Equal("WITHDRAWN", GSBackend.Challenges[0]["state"]);
        Assert.Equal("c2", Assert.Single(Sent("Forfeit_Challenge")).GetString("ChallengeId"));
        Assert.Equal(new[] { "c1", "c2" }, Sent("Properties").Select(e => e.GetString("RemoveChallenge")));
        Assert.Empty(Rows());
    }

    [Fact]
    public void ClaimingAWonChallengePaysFiveCoinsRemovesItAndReloadsTheList()
    {
        // The won challenge offers CLAIM REWARD, and PlayChallenge is called twice, yet only one
        // 5-coin grant and one removal are sent.
        StartGame();
        LogIn();
        GSBackend.ScriptData["ActiveChallenges"] = new List<Map> { Completed() };
        OpenScreen();
        UIChallenge row = Assert.Single(Rows());
        Assert.Equal("CLAIM REWARD", Label(row, "Message"));
        int lists = Lists();

        row.PlayChallenge();
        row.PlayChallenge();
        Engine.Run(0.6f);

        Assert.Equal(5, Assert.Single(Sent("Grant_Coins")).GetInt("Coins"));
        Assert.Equal("c4", Assert.Single(Sent("Properties")).GetString("RemoveChallenge"));
        // Unity's == null reports the row as destroyed, and the list was requested once more.
        Assert.True(row == null);
        Assert.Equal(lists + 1, Lists());
    }

    [Fact]
    public void ChallengeMessagesNotifyAndRefreshTheListAndAWinEarnsTheAchievement()
    {
        // A won message awards Win_Challenge, and clicking its notification opens the Challenge
        // scene within 2 s.
        StartGame();
        LogIn();
        Scenes();
        GSBackend.Deliver("ChallengeWonMessage", new Map { ["title"] = "Won", ["summary"] = "You beat Ann" });
        Assert.Equal("Win_Challenge", Assert.Single(Sent("Award_Achievement")).GetString("Achievement"));
        Object.FindObjectOfType<UINotification>().Click();
        Engine.Run(2f);
        Assert.Equal("Challenge", SceneManager.GetActiveScene().name);

        int lists = Lists();
        // Four more messages give three list requests at once and a fourth within 5.1 s. The
        // notifications shown are those of the Won, Turn and Issued messages.
        GSBackend.Deliver("ChallengeLostMessage");
        GSBackend.Deliver("ChallengeChangedMessage");
        GSBackend.Deliver("ChallengeTurnTakenMessage", new Map { ["title"] = "Turn", ["summary"] = "Ann played" });
        GSBackend.Deliver("ChallengeIssuedMessage", new Map { ["title"] = "Issued", ["summary"] = "Bob challenges you" });
        Assert.Equal(lists + 3, Lists());
        Assert.Equal(new[] { "Won", "Turn", "Issued" }, Object.FindObjectsOfType<UINotification>().Select(n => n.Title.text));
        Engine.Run(5.1f);
        Assert.Equal(lists + 4, Lists());
    }

    [Fact]
    public void ConnectFBOpensTheAccountPanelInTheMenuAndInviteFBSharesOnFacebook()
    {
        StartGame();
        LogIn();
        OpenScreen();
        // Clearing SharedLink first shows that InviteFB set it.
        FB.SharedLink = null;
        Object.FindObjectOfType<UIChallengeManager>().InviteFB();
        Assert.Equal("http://www.carshare.example/get/", FB.SharedLink.ToString());

        // A Menu with a hidden account panel (alpha 0) is registered; ConnectFB moves to Menu,
        // shows the panel and leaves UI.Action empty.
        Engine.Scene("Menu", () => Engine.Build(("{'name':'Account','components':[{'type':'UIAccountSettings','_inputDisplayName':'Name','_linkFBText':'Link'," +
            "'_linkGYText':'Link','_linkGCText':'Link','_buttonGY':'Link','_buttonGC':'Link','_canvasGroup':''},{'type':'CanvasGroup','alpha':0}]," +
            "'children':[{'name':'Name','components':[{'type':'InputField'}]}," + T("Link") + "]}").Replace('\'', '"')));
        Object.FindObjectOfType<UIChallengeManager>().ConnectFB();
        Engine.Run(0.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Object.FindObjectOfType<CanvasGroup>().alpha);
        Assert.Equal("", GameManager.Instance.UI.Action);
    }
}
