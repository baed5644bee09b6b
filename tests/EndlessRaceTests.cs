using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndlessRaceTests : RaceTest
{
    private static string[] Chunks()
    {
        return Object.FindObjectsOfType<LevelChunkData>().Select(c => c.name.Replace("(Clone)", "")).ToArray();
    }

    private static string[] Rows(string column = "Name")
    {
        return HudObject.transform.Find("Endless/Board").GetComponentsInChildren<UILeaderboardEntry>().Select(row => row.transform.Find(column).GetComponent<Text>().text).ToArray();
    }

    [Theory]
    [InlineData(-1, "ROOKIE", "Corner Corner-Easy Straight")]
    [InlineData(-2, "AMATEUR", "Chicane Corner Hairpin Straight")]
    [InlineData(-3, "SEMI-PRO", "Chicane Corner Hairpin Hairpin-Short Straight Straight-Obstacle")]
    [InlineData(-4, "PROFESSIONAL", "Corner Hairpin Hairpin-Double Hairpin-Short Straight-Obstacle")]
    public void EachDifficultyBuildsItsOwnProceduralTrackThatNeverTurnsBack(int level, string mode, string kinds)
    {
        StartRacing();
        LoadTrack(level);

        string[] chunks = Chunks();
        Assert.Equal(21, chunks.Length);
        Assert.Equal("Start", chunks[0]);
        Assert.Equal(kinds, string.Join(" ", chunks.Skip(1).Select(c => c.Replace("-Left", "").Replace("-Right", "")).Distinct().OrderBy(c => c, System.StringComparer.Ordinal)));
        Assert.All(Object.FindObjectsOfType<LevelChunkData>(), c => Assert.True(c.Endpoint.forward.z > -0.01f));
        Assert.Equal(new[] { "ENDLESS", mode }, new[] { Text("Title/Name"), Text("Title/Mode") });
    }

    [Fact]
    public void TheTrackGrowsAsChunksPassAndTheFinishShowsTheBoardsAndEachRunMovesToTheNextEnvironment()
    {
        GSBackend.Country = "NL";
        GSBackend.AddEntry("Endless.Difficulty.Rookie", "a", "Ann", 900);
        GSBackend.AddEntry("Endless.Difficulty.Rookie", "b", "Bob", 500);
        GSBackend.AddEntry("Endless.Difficulty.Rookie", GSBackend.UserId, "Me", 300);
        GSBackend.AddEntry("Endless.Difficulty.Rookie", "c", "Cid", 100);
        GSBackend.AddEntry("EndlessLocal.Country.NL.Difficulty.Rookie", "d", "Dan", 700);
        GSBackend.AddEntry("EndlessLocal.Country.NL.Difficulty.Rookie", "e", "Eve", 400);
        GSBackend.AddFriend("b", "Bob");
        StartRacing();
        LoadTrack(-1);
        Assert.Equal(Enums.Environment.City, GameManager.Instance.Level.CurrentEnvironment);

        // The first growth waits for the 11th chunk trigger: the five oldest chunks go and five more follow the last.
        LevelChunkData[] before = Object.FindObjectsOfType<LevelChunkData>();
        for (int i = 0; i < 10; i++)
        {
            Enter(Trigger("Level Chunk", i));
        }
        Engine.Frame();
        Assert.Equal(before, Object.FindObjectsOfType<LevelChunkData>());
        Enter(Trigger("Level Chunk", 10));
        Engine.Frame();
        LevelChunkData[] after = Object.FindObjectsOfType<LevelChunkData>();
        Assert.Equal(before.Skip(5), after.Take(16));
        Assert.True(Vector3.Distance(before[20].Endpoint.position, after[16].transform.position) < 0.01f);
        Assert.Equal(21, after.Length);
        for (int i = 0; i < 4; i++)
        {
            Enter(Trigger("Level Chunk", i));
        }
        Engine.Frame();
        Assert.Equal(after, Object.FindObjectsOfType<LevelChunkData>());
        Enter(Trigger("Level Chunk", 4));
        Engine.Frame();
        Assert.Equal(after.Skip(5), Object.FindObjectsOfType<LevelChunkData>().Take(16));

        // A crash ends the run on the endless finish screen with the global board around the player.
        HitWall();
        HUD.SkipContinue();
        Engine.Frame();
        Assert.True(Shown("Endless"));
        Assert.Equal(new[] { "BOB", "ME", "CID" }, Rows());
        Assert.Equal(new[] { "2", "3", "4" }, Rows("Rank"));
        Assert.Equal("ANN", Text("Endless/First/Name"));
        Assert.Equal(Color.white, HudObject.transform.Find("Endless/Board").GetComponentsInChildren<Text>()[3].color);
        Assert.Single(Sent("Endless_Score"));

        // The local board has no entry for the player: it shows its top instead; the social board holds the friends.
        HUD.GetComponentInChildren<UIFinishScreenEndless>().SwitchLeaderboard("Local");
        Engine.Frame();
        Assert.Equal(new[] { "EVE" }, Rows());
        Assert.Equal("DAN", Text("Endless/First/Name"));
        HUD.GetComponentInChildren<UIFinishScreenEndless>().SwitchLeaderboard("Social");
        Engine.Frame();
        Assert.Equal(new[] { "BOB", "ME" }, Rows());
        GSBackend.Friends.Clear();
        HUD.GetComponentInChildren<UIFinishScreenEndless>().SwitchLeaderboard("Social");
        Engine.Frame();
        Assert.Equal(new[] { "ME" }, Rows());
        Assert.Null(Object.FindObjectOfType<UIDialog>());
        GSBackend.Leaderboards.Clear();
        HUD.GetComponentInChildren<UIFinishScreenEndless>().SwitchLeaderboard("Global");
        Engine.Frame();
        Assert.Equal("Could not load the leaderboard", Object.FindObjectOfType<UIDialog>().Message.text);

        // Holding Left and Right restarts; each run moves on to the next environment.
        Input.PressKey(KeyCode.LeftArrow);
        Input.PressKey(KeyCode.RightArrow);
        Engine.Run(1f);
        Input.ReleaseKey(KeyCode.LeftArrow);
        Input.ReleaseKey(KeyCode.RightArrow);
        Assert.Equal(Enums.Environment.Desert, GameManager.Instance.Level.CurrentEnvironment);
        Assert.True(GameManager.Instance.Car.CarControl.Driving);
        HUD.TryAgain();
        Engine.Run(1f);
        Assert.Equal(Enums.Environment.Asia, GameManager.Instance.Level.CurrentEnvironment);
    }

    [Fact]
    public void ADemoBuildKeepsItsBoardInPlayerPrefs()
    {
        StartRacing();
        LoadTrack(-1);
        PlayerPrefs.SetString("Leaderboards", "{\"Endless.Rookie\": [120, 40]}");
        GameSettings.BuildType = Enums.BuildType.Demo;
        try
        {
            HitWall();
            HUD.SkipContinue();
            Engine.Frame();
        }
        finally
        {
            GameSettings.BuildType = Enums.BuildType.Release;
        }

        Assert.Equal(new[] { "120", "40", "0" }, Rows("Score"));
        Assert.Equal(new[] { "1", "2", "3" }, Rows("Rank"));
        Assert.Equal("120", Text("Endless/First/Score"));
        Assert.Equal(new[] { 120, 40, 0 }, new GSData((System.Collections.Generic.Dictionary<string, object>)GSJson.From(PlayerPrefs.GetString("Leaderboards"))).GetIntList("Endless.Rookie"));
        Assert.Empty(Sent("Endless_Score"));
    }

    [Fact]
    public void ThePracticeRunPlaysOfflineAndEndsWithTheLocalResult()
    {
        StartRacing();
        Crosstales.OnlineCheck.OnlineCheck.isInternetAvailable = false;
        new GameObject("Offline").AddComponent<UIOffline>().PlayPracticeMode();
        Engine.Run(1.5f);
        Assert.Equal(-1, GameManager.Instance.Level.CurrentLevel);
        Assert.True(GameManager.Instance.Car.CarControl.Driving);
        Assert.False(Shown("Coins"));

        HitWall();
        Assert.False(Shown("Continue"));
        Assert.True(Shown("Endless"));
        Assert.False(Shown("Endless/Levels"));
        Assert.False(Shown("Endless/Garage"));
        Assert.Equal(new[] { "1" }, Rows("Rank"));
        Assert.Equal("0", Text("Endless/First/Score"));
    }
}
