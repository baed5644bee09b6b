/*
 * Tests for the daily reward panel and the daily challenge. DailyPanel builds the menu's UIDaily,
 * GameScene and StartRace put a career race on screen, and Trigger makes bare tagged colliders
 * that are fed to trigger messages by hand. The reward theory seeds the day and challenge before
 * login and checks the panel's look and the reward collected. The challenge test feeds coins, UFOs
 * and a corner under each challenge kind and follows the progress box.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DailyTests : GameTest
{
    /// <summary>
    /// Each day is an Image holding a text T and a reward R; the highlight colour has red 1 and the
    /// normal one red 0, and the monochrome material marks later days.
    /// </summary>
    internal const string DailyPanel = """
        {"name": "Daily", "components": [{"type": "CanvasGroup", "alpha": 0, "interactable": false}, {"type": "UIDaily", "_canvasGroup": "", "_dailyChallengeText": "Challenge",
        "_dailyTextHighlight": [1, 0, 0, 1], "_dailyTextNormal": [0, 0, 0, 1], "_dailyIcons": ["1", "2", "3"], "_dailyText": ["1/T", "2/T", "3/T"], "_dailyRewards": ["1/R", "2/R", "3/R"], "_monochromeMaterial": {"resource": "Materials/Monochrome"}}],
        "children": [{"name": "Challenge", "components": [{"type": "Text"}]}, {"name": "1", "components": [{"type": "Image"}], "children": [{"name": "T", "components": [{"type": "Text"}]}, {"name": "R"}]},
        {"name": "2", "components": [{"type": "Image"}], "children": [{"name": "T", "components": [{"type": "Text"}]}, {"name": "R"}]},
        {"name": "3", "components": [{"type": "Image"}], "children": [{"name": "T", "components": [{"type": "Text"}]}, {"name": "R"}]}]}
        """;

    private static string Events()
    {
        // Joins every event's JSON so one Contains can find a reward fragment.
        return string.Join(" ", GSBackend.Events.Select(e => e.JSON));
    }

    [Theory]
    [InlineData(2, "\"eventKey\":\"Grant_Gems\",\"Gems\":15")]
    [InlineData(3, "\"eventKey\":\"Grant_Coins\",\"Coins\":75")]
    [InlineData(5, "Unlock")]
    public void DailyRewardShowsWhenLoggedInWithOneAvailableAndCollectsTheDaysReward(int day, string reward)
    {
        // Day 2 grants 15 gems and day 3 grants 75 coins, while day 5 is found through the Unlock
        // scene name appended to the events.
        GSBackend.ScriptData["DailyAvailable"] = true;
        GSBackend.ScriptData["DailyDay"] = day;
        GSBackend.ScriptData["DailyChallenge"] = "PassUFO";
        Engine.Scene("Menu", () => Engine.Build(DailyPanel));
        StartGame();
        CanvasGroup panel = GameObject.Find("Daily").GetComponent<CanvasGroup>();
        Assert.Equal(0f, panel.alpha);
        LogIn();
        Assert.Equal(1f, panel.alpha);
        Assert.Equal("PASS UFOS", GameObject.Find("Challenge").GetComponent<Text>().text);
        // Only days 1 to 3 have entries, so day 5 skips these checks. The current day's text turns
        // red while day 1 stays black, only the current reward shows, and day 3 is monochrome only
        // while it is later than the current day.
        if (day < 5)
        {
            Transform daily = GameObject.Find("Daily").transform;
            Assert.Equal(1f, daily.Find(day + "/T").GetComponent<Text>().color.r);
            Assert.Equal(0f, daily.Find("1/T").GetComponent<Text>().color.r);
            Assert.True(daily.Find(day + "/R").gameObject.activeSelf);
            Assert.False(daily.Find("1/R").gameObject.activeSelf);
            Assert.Equal(day == 2 ? "Monochrome" : null, daily.Find("3").GetComponent<Image>().material?.name);
        }

        Object.FindObjectOfType<UIDaily>().CollectReward();
        Engine.Run(0.1f);
        Assert.False(GameManager.Instance.User.DailyAvailable);
        Assert.Contains(reward, Events() + SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// What a race needs from the Game scene: the HUD, the camera rig, the light pivot and the car's audio.
    /// </summary>
    internal const string GameScene = """
        {"name": "Game", "children": [{"name": "HUD", "components": [{"type": "UIHUD", "ScoreCounter": "HUD/T", "StreetHUD": "HUD/Street", "_totalScore": "HUD/T",
        "_finishScreen": "HUD/Finish", "_titleCard": "HUD/T", "_titleCardTitle": "HUD/T", "_titleCardGameMode": "HUD/T", "_coinsAmount": "HUD/T", "_gemAmount": "HUD/T",
        "_driverAssist": "HUD/I"}], "children": [{"name": "T", "components": [{"type": "Text"}, {"type": "Animator"}]}, {"name": "I", "components": [{"type": "Image"}]},
        {"name": "Street", "components": [{"type": "CanvasGroup"}]}, {"name": "Finish", "active": false, "components": [{"type": "UIFinishScreen"}]}]},
        {"name": "Pivot", "children": [{"name": "Gimbal", "children": [{"name": "Camera", "tag": "MainCamera", "components": [{"type": "Camera"}]}]}]}, {"name": "LightPivot"},
        {"name": "Audio", "children": [{"name": "Engine", "components": [{"type": "AudioSource"}]}, {"name": "Skid", "components": [{"type": "AudioSource"}]}]}]}
        """;

    /// <summary>
    /// Starts the game and the career level's race; the car drives from the first frame.
    /// </summary>
    internal static void StartRace(int level = 1)
    {
        // The builder is registered before loading, CurrentLevel picks the level, and 0.1 s lets
        // the race begin.
        Engine.Scene("Game", () => Engine.Build(GameScene));
        StartGame();
        GameManager.Instance.Level.CurrentLevel = level;
        SceneManager.LoadScene("Game");
        Engine.Run(0.1f);
    }

    private static Collider Trigger(string tag)
    {
        // Only the tag matters; the object is never placed and is only passed in messages.
        GameObject trigger = new GameObject(tag) { tag = tag };
        return trigger.AddComponent<Collider>();
    }

    [Fact]
    public void CoinsUfosAndPerfectCornersAddProgressOnlyAsTheDaysChallengeAndTheBoxGrantsGemsAt100()
    {
        GSBackend.ScriptData["DailyChallenge"] = "PickupCoins";
        GSBackend.ScriptData["DailyChallengeProgress"] = 70;
        // Progress starts at 70 on career level 27.
        StartRace(27);
        LogIn();
        Engine.Run(0.5f);
        GameObject box = Engine.Build("""
            {"components": [{"type": "RectTransform"}, {"type": "UIDailyChallenge", "_box": "", "_progressFill": "", "_challengeText": "", "_progressText": ""},
            {"type": "Image"}, {"type": "Text"}]}
            """);
        Collider car = Trigger("Car");
        GameObject racer = GameManager.Instance.Car.Car;
        Collider corner = Trigger("Corner");
        // Each round feeds two coin and two UFO triggers and one corner for the current kind, and
        // each adds 10: 70 + 3 × 10 = 100. The fresh coin of each round pays once though it is
        // triggered twice, giving 3 coins.
        foreach (string challenge in new[] { "PickupCoins", "PassUFO", "PerfectCorners" })
        {
            GSBackend.ScriptData["DailyChallenge"] = GameManager.Instance.User.DailyChallenge = challenge;
            GameObject coin = Object.Instantiate(Resources.Load<GameObject>("Obstacles/Coin"));
            GameObject ufo = GameObject.FindGameObjectsWithTag("UFO")[0];
            foreach (GameObject obstacle in new[] { coin, coin, ufo, ufo })
            {
                obstacle.SendMessage("OnTriggerEnter", car);
            }
            racer.SendMessage("OnTriggerEnter", corner);
            // Sideways velocity of 10 for one frame keeps the car drifting as it leaves the
            // corner.
            racer.GetComponent<Rigidbody>().velocity = racer.transform.right * 10f;
            Engine.Frame();
            racer.SendMessage("OnTriggerExit", corner);
        }
        Assert.Equal(3, GSBackend.Events.Count(e => e.GetLong("DailyChallengeProgress") == 10));
        Assert.Equal(3, GameManager.Instance.User.Coins);

        // Within 1.5 s the box drops to y -40 showing 100, and reaching 100 grants 10 gems; 1.5 s
        // later it has moved up to y 150.
        Engine.Run(1.5f);
        Assert.Equal(-40f, box.GetComponent<RectTransform>().anchoredPosition.y, 0);
        Assert.Equal("100", box.GetComponent<Text>().text);
        Assert.Equal(10, GameManager.Instance.User.Gems);
        Engine.Run(1.5f);
        Assert.Equal(150f, box.GetComponent<RectTransform>().anchoredPosition.y, 0);
    }
}
