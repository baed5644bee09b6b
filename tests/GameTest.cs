using System;
using System.IO;
using System.Linq;
using Crosstales.OnlineCheck;
using Facebook.Unity;
using GameAnalyticsSDK;
using GameSparks.Core;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of every test: a cleared engine world, a fresh back end and player prefs in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string IntroScene = "{\"name\": \"Intro\", \"components\": [{\"type\": \"UIIntro\", \"_consentPopup\": \"Consent Popup\"}], \"children\": [{\"name\": \"Consent Popup\", \"active\": false}]}";

    private readonly string _dataPath = Directory.CreateTempSubdirectory("game-test").FullName;

    protected GameTest()
    {
        Application.persistentDataPath = _dataPath;
        Engine.Reset();
        GSBackend.Reset();
        OnlineCheck.isInternetAvailable = true;
        Advertisement.Result = ShowResult.Finished;
        FB.IsInitialized = false;
        FB.UserCancels = false;
        AccessToken.CurrentAccessToken = null;
        PlayGamesPlatform.UnlockedAchievements.Clear();
        GameAnalytics.Initialized = false;
        GameAnalytics.Events.Clear();
    }

    /// <summary>
    /// The store's catalogue: the default car parts (granted free in currency 3; the back end spells short codes with "_") and a car priced in gems.
    /// </summary>
    protected static void SeedCatalogue()
    {
        GSBackend.AddGood("Car_Police", "Police", "car", currency2Cost: 0, currency3Cost: 0, currency6Cost: 1);
        GSBackend.AddGood("Wheel_A", "Wheel A", "wheel", currency2Cost: 0, currency3Cost: 0, currency6Cost: 1);
        GSBackend.AddGood("Topper_Police_Lights", "Lights", "topper", currency2Cost: 0, currency3Cost: 0, currency6Cost: 1);
        GSBackend.AddGood("Hood_Police_BumperSpots", "Bumper Spots", "hood", currency2Cost: 0, currency3Cost: 0, currency6Cost: 1);
        GSBackend.AddGood("Car_Chariot", "Chariot", "car", currency1Cost: 100, currency2Cost: 100, currency3Cost: 0, currency6Cost: 2);
    }

    /// <summary>
    /// Starts the game as a returning player would (consent answered before) and runs until the Menu is up.
    /// </summary>
    protected static void StartGame()
    {
        PlayerPrefs.SetInt("GPDR-Consent-Analytics", 0);
        Engine.Scene("Intro", () => Engine.Build(IntroScene));
        SceneManager.LoadScene("Intro");
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Logs in with the device, as the log-in screen's Device button ends up doing.
    /// </summary>
    protected static void LogIn()
    {
        GameManager.Instance.User.LogIn(Enums.LoginPlatform.Device);
        Engine.Run(0.5f);
    }

    /// <summary>
    /// The events of one key the game has sent to the back end, in order.
    /// </summary>
    protected static GSData[] Sent(string key) => GSBackend.Events.Where(e => e.GetString("eventKey") == key).ToArray();

    /// <summary>
    /// Presses OK on the open dialog, as the player would, and gives its message.
    /// </summary>
    protected static string Confirm()
    {
        UIDialog dialog = UnityEngine.Object.FindObjectOfType<UIDialog>();
        string message = dialog.Message.text;
        dialog.Ok();
        Engine.Frame();
        return message;
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(_dataPath, true);
    }
}
