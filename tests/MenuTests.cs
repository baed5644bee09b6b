/*
 * Builds the Menu from MenuScene and checks the mode carousel, holding and pressing the settings
 * button, quality cycling, mute persistence and the keys that clear player prefs. MenuScene is
 * internal, so other test classes can build the same Menu. Find looks up components by path under
 * the Menu root.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    internal const string MenuScene = """
        {"name": "Menu", "components": [{"type": "UIMainMenuNavigation", "_cameraPivot": "Pivot", "_buttonText": "Button", "_tooltipText": "Tooltip",
        "_dotContainer": "Dots"}, {"type": "UIMenu", "_debugMessage": "Debug", "_settings": "Settings"}], "children": [{"name": "Pivot"},
        {"name": "Button", "components": [{"type": "Text"}]}, {"name": "Tooltip", "components": [{"type": "Text"}]}, {"name": "Debug", "components": [{"type": "Text"}]},
        {"name": "Dots", "children": [{"name": "0", "components": [{"type": "Image"}]}, {"name": "1", "components": [{"type": "Image"}]}, {"name": "2", "components": [{"type": "Image"}]}]},
        {"name": "Settings", "components": [{"type": "UISettings", "_canvasGroup": "Settings"}, {"type": "CanvasGroup", "alpha": 0}]}]}
        """;

    private static T Find<T>(string path) where T : Component
    {
        return GameObject.Find("Menu").transform.Find(path).GetComponent<T>();
    }

    private static void StartMenu()
    {
        Engine.Scene("Menu", () => Engine.Build(MenuScene));
        StartGame();
    }

    [Fact]
    public void CarouselWrapsBothWaysSnapsOnReleaseAndMainButtonLoadsTheSelection()
    {
        StartMenu();
        UIMainMenuNavigation navigation = Object.FindObjectOfType<UIMainMenuNavigation>();
        Assert.Equal("DRIFT", Find<Text>("Button").text);
        Assert.Equal("RACE THE TRACKS", Find<Text>("Tooltip").text);

        // NagivateLeft wraps from DRIFT to CHALLENGE A FRIEND; two steps right then pass DRIFT and
        // reach GARAGE.
        navigation.NagivateLeft();
        Assert.Equal("CHALLENGE A FRIEND", Find<Text>("Button").text);
        Assert.Equal("RACE A FRIEND FOR THE BEST SCORE", Find<Text>("Tooltip").text);
        navigation.NavigateRight();
        navigation.NavigateRight();
        // An ended touch releases the carousel. After a second it has snapped, with the pivot at z
        // 20 and the middle dot at 0.35 alpha against 0.15 for the others.
        Input.SetTouch(Vector2.zero, TouchPhase.Ended);
        Engine.Frame();
        Input.ClearTouches();
        Engine.Run(1f);
        Assert.Equal("GARAGE", Find<Text>("Button").text);
        Assert.Equal("BUILD YOUR CAR", Find<Text>("Tooltip").text);
        Assert.Equal(20f, Find<Transform>("Pivot").position.z, 1);
        Assert.Equal(new[] { 0.15f, 0.35f, 0.15f }, new[] { 0, 1, 2 }.Select(i => Find<Image>("Dots/" + i).color.a));

        navigation.MainButton();
        Engine.Frame();
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsButtonHeldShowsAndCopiesTheUserIdPressedOpensSettingsAndQualityCycles()
    {
        StartMenu();
        LogIn();
        UIMenu menu = Object.FindObjectOfType<UIMenu>();
        // Held for 5.1 seconds, the button shows the user id in a dialog and copies it without
        // opening settings; a press of one frame opens settings instead.
        menu.SettingsPointerDown();
        Engine.Run(5.1f);
        menu.SettingsPointerUp();
        Assert.Equal("player-1", Object.FindObjectOfType<UIDialog>().Message.text);
        Assert.Equal("player-1", GUIUtility.systemCopyBuffer);
        Assert.Equal(0f, Find<CanvasGroup>("Settings").alpha);

        menu.SettingsPointerDown();
        Engine.Frame();
        menu.SettingsPointerUp();
        Assert.Equal(1f, Find<CanvasGroup>("Settings").alpha);

        // From level 5 the cycle wraps to 0, shown as Very Low, then goes on to Low; the debug
        // label clears after 0.6 seconds.
        QualitySettings.SetQualityLevel(5);
        menu.CycleQuality();
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal("Very Low", Find<Text>("Debug").text);
        menu.CycleQuality();
        Assert.Equal("Low", Find<Text>("Debug").text);
        Engine.Run(0.6f);
        Assert.Equal("", Find<Text>("Debug").text);
    }

    [Fact]
    public void TheMuteTogglesLastToTheNextStart()
    {
        StartMenu();
        UISettings settings = Object.FindObjectOfType<UISettings>();
        AudioMixer mixer = Resources.Load<AudioMixer>("Audio/Mixer");
        // Music toggled once is muted at -80; sound toggled twice is back at 0.
        settings.ToggleMusic();
        settings.ToggleSound();
        settings.ToggleSound();
        Assert.True(mixer.GetFloat("MusicVolume", out float music) && music == -80f);
        Assert.True(mixer.GetFloat("SoundVolume", out float sound) && sound == 0f);

        // Sound is muted too before the restart, and both volumes are still -80 afterwards, so the
        // toggles carry over to the next start.
        settings.ToggleSound();
        Engine.Reset();
        StartMenu();
        // Loaded again after the reset, so the values read come from the new start.
        mixer = Resources.Load<AudioMixer>("Audio/Mixer");
        Assert.True(mixer.GetFloat("MusicVolume", out music) && music == -80f);
        Assert.True(mixer.GetFloat("SoundVolume", out sound) && sound == -80f);
    }

    [Fact]
    public void DeleteAndF1ClearThePlayerPrefs()
    {
        StartMenu();
        foreach (KeyCode key in new[] { KeyCode.Delete, KeyCode.F1 })
        {
            // Marker is set again before each key, so each key on its own must clear it.
            GameManager.Instance.Stats.SetPlayerPref("Marker", true);
            Input.PressKey(key);
            Engine.Frame();
            Input.ReleaseKey(key);
            Engine.Frame();
            Assert.False(PlayerPrefs.HasKey("Marker"));
        }
    }
}
