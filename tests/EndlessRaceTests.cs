using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndlessRaceTests : RaceTest
{
    private static LevelChunkData[] Chunks() => Object.FindObjectsOfType<LevelChunkData>();

    private static string[] Rows(string column = "Name") => HudObject.transform.Find("Endless/Board").GetComponentsInChildren<UILeaderboardEntry>().Select(row => row.transform.Find(column).GetComponent<Text>().text).ToArray();

    /// <summary>
    /// Passes the first count chunk triggers of the track and runs a frame.
    /// </summary>
    private static void PassChunks(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Enter(Trigger("Level Chunk", i));
        }
        Engine.Frame();
    }

    private static void Board(string type)
    {
        HUD.GetComponentInChildren<UIFinishScreenEndless>().SwitchLeaderboard(type);
        Engine.Frame();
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

        string[] chunks = Chunks().Select(c => c.name.Replace("(Clone)", "").Replace("-Left", "").Replace("-Right", "")).ToArray();
        Assert.Equal(21, chunks.Length);
        Assert.Equal("Start", chunks[0]);
        Assert.Equal(kinds, string.Join(" ", chunks.Skip(1).Distinct().OrderBy(c => c, System.StringComparer.Ordinal)));
        Assert.All(Chunks(), c => Assert.True(c.Endpoint.forward.z > -0.01f));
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
        Assert.Equal(Enums.Environment.City, Game.Level.CurrentEnvironment);

        // The first growth waits for the 11th chunk trigger, the next ones come every 5th: the five oldest chunks go
        // and five more follow the last.
        LevelChunkData[] before = Chunks();
        PassChunks(10);
        Assert.Equal(before, Chunks());
        Enter(Trigger("Level Chunk", 10));
        Engine.Frame();
        LevelChunkData[] after = Chunks();
        Assert.Equal(before.Skip(5), after.Take(16));
        Assert.True(Vector3.Distance(before[20].Endpoint.position, after[16].transform.position) < 0.01f);
        Assert.Equal(21, after.Length);
        PassChunks(5);
        Assert.Equal(after.Skip(5), Chunks().Take(16));

        // A crash ends the run on the endless finish screen with the global board around the player.
        HitWall();
        HUD.SkipContinue();
        Engine.Frame();
        Assert.Equal(new[] { "BOB", "ME", "CID" }, Rows());
        Assert.Equal(new[] { "2", "3", "4" }, Rows("Rank"));
        Assert.Equal(1f, HudObject.transform.Find("Endless/Board").GetComponent<ScrollRect>().verticalNormalizedPosition);
        Assert.Equal("ANN", Text("Endless/First/Name"));
        Assert.Single(Sent("Endless_Score"));

        // The run is on the local board too; without the player's entry that board shows its top. The social board
        // holds the friends, or just the player when there are none (the game asks not to be told NOTSOCIAL); a
        // missing board brings a dialog.
        Board("Local");
        Assert.Equal(new[] { "EVE", "" }, Rows());
        GSBackend.Leaderboards["EndlessLocal.Country.NL.Difficulty.Rookie"].RemoveAll(e => (string)e["userId"] == GSBackend.UserId);
        Board("Local");
        Assert.Equal(new[] { "EVE" }, Rows());
        Assert.Equal("DAN", Text("Endless/First/Name"));
        GSBackend.Leaderboards["EndlessLocal.Country.NL.Difficulty.Rookie"].Clear();
        Board("Local");
        Assert.Empty(Rows());
        Assert.False(Shown("Endless/First"));
        Board("Social");
        Assert.Equal(new[] { "BOB", "ME" }, Rows());
        GSBackend.Friends.Clear();
        Board("Social");
        Assert.Equal(new[] { "ME" }, Rows());
        Assert.Null(Object.FindObjectOfType<UIDialog>());
        GSBackend.Leaderboards.Clear();
        Board("Global");
        Assert.Equal("Could not load the leaderboard", Object.FindObjectOfType<UIDialog>().Message.text);

        // Holding Left and Right restarts; each run moves on to the next environment.
        Input.PressKey(KeyCode.LeftArrow);
        Input.PressKey(KeyCode.RightArrow);
        Engine.Run(1f);
        Input.ReleaseKey(KeyCode.LeftArrow);
        Input.ReleaseKey(KeyCode.RightArrow);
        Assert.Equal(Enums.Environment.Desert, Game.Level.CurrentEnvironment);
        Assert.True(Game.Car.CarControl.Driving);
        HUD.TryAgain();
        Engine.Run(1f);
        Assert.Equal(Enums.Environment.Asia, Game.Level.CurrentEnvironment);

        // A later run grows its own track: its five oldest chunks go.
        Engine.Run(0.5f);
        before = Chunks();
        PassChunks(11);
        Assert.Equal(before.Skip(5), Chunks().Take(16));
    }

    [Fact]
    public void ThePracticeRunPlaysOfflineAndADemoBuildKeepsItsBoardInPlayerPrefs()
    {
        StartRacing();
        Crosstales.OnlineCheck.OnlineCheck.isInternetAvailable = false;
        new GameObject("Offline").AddComponent<UIOffline>().PlayPracticeMode();
        Engine.Run(1.5f);
        Assert.Equal(-1, Game.Level.CurrentLevel);
        Assert.True(Game.Car.CarControl.Driving);
        Assert.False(Shown("Coins"));
        HitWall();
        Assert.Equal(new[] { false, true, false, false }, new[] { Shown("Continue"), Shown("Endless"), Shown("Endless/Levels"), Shown("Endless/Garage") });
        Assert.Equal(new[] { "1" }, Rows("Rank"));

        HUD.TryAgain();
        Engine.Run(1.5f);
        PlayerPrefs.SetString("Leaderboards", "{\"Endless.Rookie\": [120, 40]}");
        GameSettings.BuildType = Enums.BuildType.Demo;
        try
        {
            HitWall();
            Engine.Frame();
        }
        finally
        {
            GameSettings.BuildType = Enums.BuildType.Release;
        }
        Assert.Equal(new[] { "120", "40", "0" }, Rows("Score"));
        Assert.Equal(new[] { "1", "2", "3" }, Rows("Rank"));
        Assert.Single(Sent("Endless_Score")); // the practice run's
    }
}
