/*
 * Builds a Level Selection screen from JSON and checks how each part reflects the back end's
 * career data. The screen has level icons 1 and 4, endless buttons unlocking at levels 3 and 13, a
 * level-3 reward and Rookie progress. Mono and Colour are the two sprites whose names the
 * assertions read to tell locked or unearned states from earned ones. The second case checks which
 * swipe tab opens, the slide after a completed difficulty, a touch swipe and when the tutorial is
 * visible.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : GameTest
{
    private const string Mono = """{"resource": "UI/Avatars/Avatar-1"}""";
    private const string Colour = """{"resource": "UI/Avatars/Avatar-2"}""";

    private static string Icon(int level)
    {
        string n = "Icon" + level;
        // Raw string with $$, so only {{...}} interpolates and single braces stay literal JSON;
        // the level object and the level text both point at child V.
        return $$"""
            {"name": "{{n}}", "components": [{"type": "UILevelIcon", "_level": {{level}}, "_iconLock": "{{n}}/L", "_iconLevel": "{{n}}/V", "_levelText": "{{n}}/V",
            "_cones": "{{n}}/C", "_coneIcons": ["{{n}}/C/0", "{{n}}/C/1", "{{n}}/C/2"], "_coneMono": {{Mono}}, "_coneColor": {{Colour}}}], "children": [{"name": "L"}, {"name": "V"},
            {"name": "C", "children": [{"name": "0", "components": [{"type": "Image"}]}, {"name": "1", "components": [{"type": "Image"}]}, {"name": "2", "components": [{"type": "Image"}]}]}]}
            """;
    }

    private static string Endless(int unlock)
    {
        return $$"""
            {"name": "Endless{{unlock}}", "components": [{"type": "Image"}, {"type": "UIEndlessButton", "_unlockLevel": {{unlock}}, "_icon": "Endless{{unlock}}",
            "_lockedIcon": {{Mono}}, "_lockedColor": [0.5, 0.5, 0.5, 1]}]}
            """;
    }

    private static readonly string Scene = $$"""
        {"name": "Levels", "components": [{"type": "UILevelSelection", "_tutorial": "Tutorial", "_endTutorialButton": "End", "_hideDuringTutorial": ["Back"],
        "_levelSwipePanel": "Swipe"}], "children": [{"name": "Tutorial", "active": false}, {"name": "End", "active": false}, {"name": "Back"},
        {"name": "Swipe", "components": [{"type": "UISwipePanel", "_content": "Swipe/Content"}], "children": [{"name": "Content", "components": [{"type": "RectTransform"}],
        "children": [{"name": "0"}, {"name": "1"}, {"name": "2"}, {"name": "3"}]}]}, {{Icon(1)}}, {{Icon(4)}}, {{Endless(3)}}, {{Endless(13)}},
        {"name": "Reward", "components": [{"type": "Image"}, {"type": "UIRewardIcon", "_level": 3, "_icon": "Reward", "_iconMono": {{Mono}}, "_iconColor": {{Colour}}}]},
        {"name": "Progress", "components": [{"type": "UILevelProgress", "_difficulty": "Rookie", "_completed": "Progress/C", "_topscore": "Progress/T"}],
        "children": [{"name": "C", "components": [{"type": "Text"}]}, {"name": "T", "components": [{"type": "Text"}]}]}]}
        """;

    private static GameObject Part(string path)
    {
        return GameObject.Find("Levels").transform.Find(path).gameObject;
    }

    private static void OpenLevelSelection()
    {
        SceneManager.LoadScene("Level Selection");
        Engine.Run(0.1f);
    }

    [Fact]
    public void IconsLockConesRewardsProgressAndEndlessFollowTheCareerAndTheirButtonsLoadTheirScenes()
    {
        // The player has completed level 3 and holds a level-1 career score of 400 and a Rookie
        // endless best of 1234.
        GSBackend.ScriptData["LevelCompleted"] = 3;
        GSBackend.AddEntry("Career.Level.1", GSBackend.UserId, "Me", 400);
        GSBackend.AddEntry("Endless.Difficulty.Rookie", GSBackend.UserId, "Me", 1234);
        Engine.Scene("Level Selection", () => Engine.Build(Scene));
        StartGame();
        LogIn();
        OpenLevelSelection();

        // Level 1 is open with its value and cones shown, and with the 400 score set above, two of
        // its three cones are expected in colour; level 4 still shows its lock.
        Assert.Equal(new[] { false, true, true }, new[] { "Icon1/L", "Icon1/V", "Icon1/C" }.Select(path => Part(path).activeSelf));
        Assert.Equal(new[] { "Avatar-2", "Avatar-2", "Avatar-1" }, Enumerable.Range(0, 3).Select(i => Part("Icon1/C/" + i).GetComponent<Image>().sprite.name));
        Assert.Equal(new[] { true, false, false }, new[] { "Icon4/L", "Icon4/V", "Icon4/C" }.Select(path => Part(path).activeSelf));
        Assert.Equal("Avatar-2", Part("Reward").GetComponent<Image>().sprite.name);
        // The completed text reads 3/13 and the top score shows the Rookie entry of 1234.
        Assert.Equal(new[] { "3/13", "1234" }, new[] { "Progress/C", "Progress/T" }.Select(path => Part(path).GetComponent<Text>().text));
        // Endless 3 unlocks at the completed level 3 and keeps no sprite, while Endless 13 is
        // still locked and shows the mono sprite.
        Assert.Null(Part("Endless3").GetComponent<Image>().sprite);
        Assert.Equal("Avatar-1", Part("Endless13").GetComponent<Image>().sprite.name);

        UILevelSelection selection = Object.FindObjectOfType<UILevelSelection>();
        // Neither a reward for the unreached level 10 nor the locked Endless 13 leaves the scene;
        // the level-3 reward then loads Unlock with the RewardLevel type.
        selection.GetReward(10);
        Part("Endless13").GetComponent<UIEndlessButton>().LoadTrack(-2);
        Engine.Frame();
        Assert.Equal("Level Selection", SceneManager.GetActiveScene().name);
        selection.GetReward(3);
        Engine.Frame();
        Assert.Equal("Unlock", SceneManager.GetActiveScene().name);
        Assert.Equal(Enums.UnlockType.RewardLevel, GameManager.Instance.UI.UnlockType);

        OpenLevelSelection();
        // The unlocked endless button starts its track in Game, with the passed -1 as the current
        // level.
        Part("Endless3").GetComponent<UIEndlessButton>().LoadTrack(-1);
        Engine.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(-1, GameManager.Instance.Level.CurrentLevel);
    }

    [Fact]
    public void TabFollowsTheCurrentLevelOrAJustCompletedDifficultyAndTheTutorialShowsUntilHidden()
    {
        Engine.Scene("Level Selection", () => Engine.Build(Scene));
        StartGame();
        // Level 27 opens on the third tab: -2160 is two 1080-wide steps of the swipe content.
        GameManager.Instance.Level.CurrentLevel = 27;
        OpenLevelSelection();
        RectTransform content = Part("Swipe/Content").GetComponent<RectTransform>();
        Assert.Equal(-2160f, content.anchoredPosition.x);
        // With no completed tutorial, the tutorial and its end button show and Back is hidden
        // until HideTutorial swaps them.
        Assert.Equal(new[] { true, true, false }, new[] { "Tutorial", "End", "Back" }.Select(path => Part(path).activeSelf));
        Object.FindObjectOfType<UILevelSelection>().HideTutorial();
        Assert.Equal(new[] { false, false, true }, new[] { "Tutorial", "End", "Back" }.Select(path => Part(path).activeSelf));

        // A just completed Amateur difficulty opens one tab earlier at -1080 and slides on to
        // -2160 within 1.5 seconds. The pref is then removed and the tutorial stays hidden.
        GameManager.Instance.Stats.SetPlayerPref("CompletedDifficulty", "Amateur");
        OpenLevelSelection();
        content = Part("Swipe/Content").GetComponent<RectTransform>();
        // The last argument rounds both values to zero decimals, allowing a fraction left by the
        // animation.
        Assert.Equal(-1080f, content.anchoredPosition.x, 0);
        Engine.Run(1.5f);
        Assert.Equal(-2160f, content.anchoredPosition.x, 0);
        Assert.False(Part("Tutorial").activeSelf);
        Assert.False(PlayerPrefs.HasKey("CompletedDifficulty"));

        // A swipe to the left brings the next tab, with the swipe sound.
        Input.SetTouch(new Vector2(1500, 500), TouchPhase.Began);
        Engine.Frame();
        // The touch moves 1000 pixels left between Began and Ended. The content advances one more
        // 1080 step to -3240, the fourth of its four children.
        Input.SetTouch(new Vector2(500, 500), TouchPhase.Ended);
        Engine.Frame();
        Input.ClearTouches();
        Engine.Run(1.5f);
        Assert.Equal(-3240f, content.anchoredPosition.x, 0);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), source => source.OneShots.Any(clip => clip.name == "Swipe"));
    }
}
