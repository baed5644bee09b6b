/*
 * Career race tests that seed the fake GSBackend, start a race with StartRacing and LoadTrack,
 * then act through triggers, key input and HUD calls while Engine.Run and Engine.Frame advance
 * time. Results are read from the scene, from Game state and from the events the backend received.
 * The first test follows level 1 from track building through drift scoring to the finish and the
 * next level. The theory checks where NextLevel leads from chosen levels, and the last two tests
 * cover the gem-paid continue after a wall hit.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CareerRaceTests : RaceTest
{
    [Fact]
    public void CareerRaceBuildsTheTrackScoresDriftsInCornersAndSavesTheFinish()
    {
        // A previous level 1 best of 200 sits below the 340 target, so a finish above 340 passes
        // that target anew, which the coin check at the finish depends on.
        GSBackend.AddEntry("Career.Level.1", GSBackend.UserId, "Me", 200);
        StartRacing();
        LoadTrack(1);

        // The chunks run end to end from Start to Finish; coins (placed at random) sit on Obstacles markers.
        LevelChunkData[] chunks = Object.FindObjectsOfType<LevelChunkData>();
        // The found order is taken as track order, and the joint checks below rely on that same
        // order.
        Assert.Equal(new[] { "Start", "Straight", "Corner-Easy-Left", "Straight", "Corner-Easy-Right", "Finish" }, chunks.Select(c => c.name.Replace("(Clone)", "")));
        for (int i = 1; i < chunks.Length; i++)
        {
            // Each chunk must start within 0.01 of the previous chunk's Endpoint and face its
            // direction within 0.1 degree, so the pieces join with no gap or kink.
            Assert.True(Vector3.Distance(chunks[i - 1].Endpoint.position, chunks[i].transform.position) < 0.01f);
            Assert.True(Vector3.Angle(chunks[i - 1].Endpoint.forward, chunks[i].transform.forward) < 0.1f);
        }
        // Coins are random, so the race restarts up to 40 times, 1.5 s each, until a coin exists;
        // the NotEmpty check below fails if none ever appeared.
        for (int i = 0; i < 40 && Object.FindObjectsOfType<ObstacleCoin>().Length == 0; i++)
        {
            HUD.TryAgain();
            Engine.Run(1.5f);
        }
        // Markers are every Untagged object whose parent is named Obstacles, and each coin must
        // sit within 0.01 of one of them.
        Vector3[] markers = GameObject.FindGameObjectsWithTag("Untagged").Where(go => go.transform.parent?.name == "Obstacles").Select(go => go.transform.position).ToArray();
        Assert.All(Object.FindObjectsOfType<ObstacleCoin>(), coin => Assert.Contains(markers, m => Vector3.Distance(m, coin.transform.position) < 0.01f));
        Assert.NotEmpty(Object.FindObjectsOfType<ObstacleCoin>());

        // The default car drives off at full speed, the camera following.
        Assert.Equal("Car-Police", Game.Car.CarPrefab);
        // A forward speed along z between 27 and 28.1 counts as full speed.
        Assert.InRange(Car.GetComponent<Rigidbody>().velocity.z, 27f, 28.1f);
        Assert.InRange(Vector3.Distance(Car.transform.position, GameObject.Find("Camera Pivot").transform.position), 0f, 0.6f);

        // Drifting in a corner scores each step: 1 point above 20 degrees, 2 above 40, 3 above 60.
        Probe probe = Car.AddComponent<Probe>();
        // Trigger("Corner") with no index is used for this drift; the curb test later takes index
        // 1.
        Collider corner = Trigger("Corner");
        Enter(corner);
        // Holding Left for 0.8 s turns the car (forward.x goes negative), and 0.8 s more after
        // release lets the drift angle rise and fall through the bands.
        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.8f);
        Assert.True(Car.transform.forward.x < 0f);
        Input.ReleaseKey(KeyCode.LeftArrow);
        Engine.Run(0.8f);
        // Each step's score change must match its angle band; for example 45 degrees passes 20 and
        // 40 but not 60, so it adds 2. The loop starts at 1 because each change needs the previous
        // score.
        for (int i = 1; i < probe.Angles.Count; i++)
        {
            float angle = probe.Angles[i];
            Assert.Equal((angle > 20f ? 1 : 0) + (angle > 40f ? 1 : 0) + (angle > 60f ? 1 : 0), probe.Scores[i] - probe.Scores[i - 1]);
        }
        int points = Game.Stats.Score;
        Assert.Equal(points.ToString(), HUD.ScoreCounter.text);

        // Leaving it without touching a curb pays its points again, shown by the Score Flame for 1.5 s.
        Exit(corner);
        // One frame lets the corner exit create the Score Flame.
        Engine.Frame();
        UIScoreFlame flame = HudObject.GetComponentInChildren<UIScoreFlame>();
        // The flame shows the corner's points, the NO CURB message and x2, and the total doubles:
        // with 150 drift points the score becomes 300.
        Assert.Equal(new[] { points.ToString(), "NO CURB", "x2" }, new[] { flame.Score.text, flame.Message.text, flame.Multiplier.text });
        Assert.Equal(2 * points, Game.Stats.Score);
        Engine.Run(1.5f);
        // After the flame's 1.5 s the counter reads 0, and Assert.False holds because a destroyed
        // Unity object converts to false.
        Assert.Equal("0", HUD.ScoreCounter.text);
        Assert.False(flame);

        // On a curb a drift scores nothing, and a corner that met a curb pays no bonus.
        corner = Trigger("Corner", 1);
        Collider curb = Trigger("Curb", 1);
        Enter(corner);
        Enter(curb);
        int score = Game.Stats.Score;
        Input.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Assert.Equal(score, Game.Stats.Score);
        Exit(curb);
        // Off the curb the drift scores again for 0.3 s, but leaving the corner brings no flame
        // because it met a curb.
        Engine.Run(0.3f);
        Input.ReleaseKey(KeyCode.LeftArrow);
        Exit(corner);
        Engine.Frame();
        Assert.Null(HudObject.GetComponentInChildren<UIScoreFlame>());
        score = Game.Stats.Score;
        // The total must be above 340 so that target is newly passed, and below 520 so the next
        // cone still reads 520.
        Assert.InRange(score, 341, 519);

        // The finish counts the score up, lights two cones, pays 5 coins for the newly passed 340 and saves the level.
        Exit(Trigger("Finish"));
        // At 1.2 s the finish score is still counting, strictly between 1 and the final score; 2.5
        // s later it shows the final score.
        Engine.Run(1.2f);
        Assert.InRange(int.Parse(Text("Finish/Score")), 1, score - 1);
        Engine.Run(2.5f);
        Assert.Equal(score.ToString(), Text("Finish/Score"));
        // The two passed targets show Avatar-2 and the next one Avatar-1.
        Assert.Equal(new[] { "Avatar-2", "Avatar-2", "Avatar-1" }, HudObject.transform.Find("Finish/Cones").GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name));
        Assert.Equal("NEXT CONE AT 520", Text("Finish/Cone"));
        // One 5-coin grant, one Career_Score for level 1 with the final score, and one Properties
        // event with LevelCompleted 1.
        Assert.Equal(new long?[] { 5 }, Sent("Grant_Coins").Select(e => e.GetLong("Coins")));
        Assert.Equal(new long?[] { 1, score }, new[] { Sent("Career_Score")[0].GetLong("Level"), Sent("Career_Score")[0].GetLong("Score") });
        Assert.Equal(1, Sent("Properties").Single(e => e.ContainsKey("LevelCompleted")).GetLong("LevelCompleted"));

        HUD.NextLevel();
        Engine.Run(1f);
        Assert.Equal("LEVEL 2", Text("Title/Name"));
    }

    /// <summary>
    /// Each row gives the level finished, RewardCollected, the coin balance, the expected scene,
    /// the level after NextLevel and a detail: the tier name in Level Selection, or the unlock type
    /// in Unlock. For example, level 10 with 3 collected stops at Unlock as RewardLevel, while 10
    /// collected goes on to level 11.
    /// </summary>
    [Theory]
    [InlineData(4, 0, 0, "Game", 5, "")]
    [InlineData(13, 0, 0, "Level Selection", 13, "Rookie")]
    [InlineData(26, 0, 0, "Level Selection", 26, "Amateur")]
    [InlineData(39, 0, 0, "Level Selection", 39, "SemiPro")]
    [InlineData(50, 50, 0, "Level Selection", 50, "")]
    [InlineData(10, 3, 0, "Unlock", 10, "RewardLevel")]
    [InlineData(10, 10, 0, "Game", 11, "")]
    [InlineData(4, 0, 100, "Unlock", 4, "Item")]
    public void NextLevelClosesTiersStopsAtRewardsAndUnlocksAtHundredCoins(int level, int rewardCollected, int coins, string scene, int next, string detail)
    {
        GSBackend.ScriptData["RewardCollected"] = rewardCollected;
        GSBackend.Currency[1] = coins;
        StartRacing();
        LoadTrack(level);
        // Exiting the finish trigger ends the race without driving the track.
        Exit(Trigger("Finish"));
        HUD.NextLevel();
        Engine.Frame();

        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(next, Game.Level.CurrentLevel);
        // CompletedDifficulty is expected only when Level Selection opens, and stays empty
        // otherwise.
        Assert.Equal(scene == "Level Selection" ? detail : "", PlayerPrefs.GetString("CompletedDifficulty"));
        // Outside Unlock the UI must still hold Item and PreviousScene.
        Assert.Equal(scene == "Unlock" ? detail + " NextLevel" : "Item PreviousScene", Game.UI.UnlockType + " " + Game.UI.UnlockPath);
    }

    [Fact]
    public void WallHitOffersAContinueThatCostsFiveGemsAndRewindsToTheLastCheckPoint()
    {
        // Ten gems cover one five-gem continue.
        GSBackend.Currency[2] = 10;
        StartRacing();
        LoadTrack(1);
        Enter(Trigger("CheckPoint", 1));
        Engine.Run(1f);

        // The hit stops driving and shows the Continue panel.
        HitWall();
        Assert.True(Shown("Continue"));
        Assert.False(Game.Car.CarControl.Driving);
        HUD.Continue();
        Assert.Equal(5, Game.User.Gems);
        Assert.False(Shown("Continue"));
        // The rewind takes a varying time, so frames run, at most 600, until the car drives; it
        // must then be within 0.2 of checkpoint 1.
        for (int i = 0; i < 600 && !Game.Car.CarControl.Driving; i++)
        {
            Engine.Frame();
        }
        Assert.InRange(Vector3.Distance(Trigger("CheckPoint", 1).transform.position, Car.transform.position), 0f, 0.2f);

        // The continue is spent: the next hit ends the race as a crash, with no Next button and no career score.
        Engine.Run(1f);
        HitWall();
        // With the continue spent, Finish shows without Next and no Career_Score is sent.
        Assert.Equal(new[] { false, true, false }, new[] { Shown("Continue"), Shown("Finish"), Shown("Finish/Next") });
        Assert.Empty(Sent("Career_Score"));
    }

    [Fact]
    public void WithTooFewGemsContinueOpensTheGemStoreAndSkippingEndsTheRace()
    {
        // Four gems is one short of the continue's five.
        GSBackend.Currency[2] = 4;
        StartRacing();
        LoadTrack(1);
        // A nonzero score gives the crash a score to show, so the coin checks below test that a
        // crash pays nothing.
        Game.Stats.Score = 200;
        HitWall();
        HUD.Continue();
        Assert.True(Shown("Gem Store"));
        // Opening the store grants no gems by itself.
        Assert.Empty(Sent("Grant_Gems"));
        HUD.SkipContinue();
        Assert.Equal(new[] { true, false }, new[] { Shown("Finish"), Shown("Finish/Next") });

        // A crash pays no coins for the targets its score passed.
        Engine.Run(3f);
        // After 3 s of the finish no cone shows a coin and no coins were granted.
        Assert.False(Shown("Finish/Cones/1/Coin"));
        Assert.Empty(Sent("Grant_Coins"));
    }
}
