/*
 * Runs the intro twice. On a first start, the consent popup holds the game in Intro until consent
 * is given. The menu then loads with every GameManager subsystem set, the menu track playing and
 * quality detection recorded. After a reset, a second start goes straight to the menu, keeps the
 * quality level the player chose and leaves a single GameManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstRunAsksConsentAndReachesTheMenuAndLaterRunsSkipThePopup()
    {
        Engine.Scene("Intro", () => Engine.Build(IntroScene));
        SceneManager.LoadScene("Intro");
        // Half a second shows the intro does not move on while the popup waits.
        Engine.Run(0.5f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Consent Popup"));

        Object.FindObjectOfType<UIIntro>().SetAnalyticsConsent(1);
        Engine.Run(0.5f);

        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        GameManager game = GameManager.Instance;
        // All ten subsystems must be set once the menu is reached.
        Assert.All(new object[] { game.Level, game.Car, game.Stats, game.Audio, game.User, game.UI, game.Challenge, game.Store, game.Resources, game.Ads }, Assert.NotNull);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), source => source.isPlaying && source.clip.name == "Drifty-Maintrack-Menu");
        Assert.True(game.Stats.GetPlayerPrefBool("QualityDetected"));

        // The player picks another quality level; the next start neither asks again nor detects again.
        QualitySettings.SetQualityLevel(0);
        // Prefs are saved before the reset because the second start reads them.
        PlayerPrefs.Save();
        Engine.Reset();
        Engine.Scene("Intro", () => Engine.Build(IntroScene));
        SceneManager.LoadScene("Intro");
        Engine.Run(0.5f);

        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // Single shows the second start does not leave a duplicate GameManager behind.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }
}
