/*
 * Tests driver assist and the tutorial track on the race scene built by RaceTest. The tutorial
 * menu and the HUD each toggle assist. Each toggle recolours the assist icon, posts a notice and
 * stores the choice in PlayerPrefs. Level 0 builds the city tutorial track. Its popup halves time
 * while it is shown, and its finish offers only Continue. With assist on, entering a direction
 * trigger blinks the arrows and turns the car to the trigger's heading.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : RaceTest
{
    /// <summary>
    /// The last notification is read because several toggles in one test each leave one behind.
    /// </summary>
    private static string Notice() => Object.FindObjectsOfType<UINotification>().Last().Title.text;

    [Fact]
    public void TheTutorialMenuTogglesDriverAssistAndLevelZeroSlowsTimeForItsPopup()
    {
        // The tutorial menu scene, built with Json's shorthand: a UITutorialMenu and its assist
        // Image.
        Engine.Scene("Tutorial", () => Engine.Build(Json("{'name':'Tutorial','components':[{'type':'UITutorialMenu','_driverAssist':'Assist'}],'children':[{'name':'Assist','components':[{'type':'Image'}]}]}")));
        StartRacing();
        Game.UI.Transition("Tutorial");
        Engine.Frame();
        UITutorialMenu menu = Object.FindObjectOfType<UITutorialMenu>();
        Image icon = menu.GetComponentInChildren<Image>();

        menu.ToggleDriverAssist();
        Engine.Frame();
        // Grey at 0.8 marks assist off. Turning it on again gives back the orange (1, 0.5, 0) that
        // the HUD's Assist image starts with.
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1f), icon.color);
        Assert.Equal("Driver assist off", Notice());
        Assert.Equal(0, PlayerPrefs.GetInt("DriverAssist"));
        // Continuing from the menu loads Game and records that the drift instruction was seen.
        menu.Continue();
        Engine.Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("DriftInstructionSeen"));

        // Level 0 is the tutorial track in the city; two seconds in, its popup eases time down to half speed.
        LoadTrack(0);
        Assert.Equal(Enums.Environment.City, Game.Level.CurrentEnvironment);
        // The chunk names, with the instance suffix stripped, must match the tutorial's seven
        // pieces in the order FindObjectsOfType returns them.
        Assert.Equal(new[] { "Start", "Straight", "Corner-Easy-Right", "Straight", "Corner-Easy-Left", "Straight", "Finish" }, Object.FindObjectsOfType<LevelChunkData>().Select(c => c.name.Replace("(Clone)", "")));
        CanvasGroup popup = HudObject.transform.Find("Tutorial").GetComponent<CanvasGroup>();
        Assert.Equal(0f, popup.alpha);
        // After two seconds the popup is fully in and time runs at half speed. Six seconds later
        // it is hidden and time is back to normal.
        Engine.Run(2f);
        Assert.Equal(1f, popup.alpha);
        Assert.True(popup.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Animate In"));
        Assert.Equal(0.5f, Time.timeScale, 0.01f);
        Engine.Run(6f);
        Assert.Equal(0f, popup.alpha);
        Assert.Equal(1f, Time.timeScale, 0.01f);

        // Its finish offers Continue instead of Next and Levels, and saves no career score.
        Exit(Trigger("Finish"));
        Engine.Frame();
        Assert.Equal(new[] { true, false, false }, new[] { Shown("Finish/Continue"), Shown("Finish/Next"), Shown("Finish/Levels") });
        // Nothing is recorded under Career_Score for the tutorial.
        Assert.Empty(Sent("Career_Score"));
    }

    [Fact]
    public void TheHudTogglesDriverAssistWhichSteersTheCarOutOfACornerAtTheDirectionTrigger()
    {
        StartRacing();
        LoadTrack(1);
        // Assist starts on for level 1.
        Assert.True(Game.Car.DriverAssist);
        Animator arrows = HudObject.transform.Find("Arrows").GetComponent<Animator>();

        HUD.ToggleDriverAssist();
        Engine.Frame();
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 1f), HudObject.transform.Find("Assist").GetComponent<Image>().color);
        Assert.Equal("Driver assist off", Notice());
        Assert.Equal(0, PlayerPrefs.GetInt("DriverAssist"));
        // With assist off, entering the direction trigger leaves the arrows still.
        Enter(Trigger("Direction"));
        Assert.False(arrows.GetBool("Blink"));

        HUD.ToggleDriverAssist();
        Engine.Frame();
        Assert.Equal("Driver assist on", Notice());
        Assert.Equal(1, PlayerPrefs.GetInt("DriverAssist"));
        Assert.Equal(new Color(1, 0.5f, 0, 1), HudObject.transform.Find("Assist").GetComponent<Image>().color);
        // The trigger's forward is the heading the car should be turned to.
        Transform exit = Trigger("Direction").transform;
        Enter(Trigger("Direction"));
        Assert.True(arrows.GetBool("Blink"));

        // Within 16 physics steps heading and course turn to the exit.
        Engine.Run(0.4f);
        // Both the car's facing and its velocity must end within half a degree of that heading.
        Assert.True(Vector3.Angle(exit.forward, Car.transform.forward) < 0.5f);
        Assert.True(Vector3.Angle(exit.forward, Car.GetComponent<Rigidbody>().velocity) < 0.5f);
    }
}
