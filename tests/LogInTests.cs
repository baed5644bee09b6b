/*
 * Drives the log-in overlay built into the Menu scene through several paths: device log-in with
 * consent and a display-name choice, platform log-ins, an offline attempt, an automatic log-in on
 * a second start, and push registration. StartWithOverlay keeps the overlay's root, so Panel can
 * report whether a child panel is active by returning its name or null. Back-end state is seeded
 * on GSBackend before StartGame, so the log-in reads it.
 */
using System.Linq;
using Crosstales.OnlineCheck;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LogInTests : GameTest
{
    private const string Overlay = "{\"name\": \"Log In\", \"components\": [{\"type\": \"CanvasGroup\"}, {\"type\": \"UILogIn\", \"_menuLogin\": \"Login\", \"_menuLoggingIn\": \"Logging In\", \"_menuDisplayName\": \"Name\", \"_buttonGY\": \"Login/GY\", \"_buttonGC\": \"Login/GC\"}], \"children\": [{\"name\": \"Login\", \"children\": [{\"name\": \"GY\"}, {\"name\": \"GC\"}]}, {\"name\": \"Logging In\"}, {\"name\": \"Name\", \"components\": [{\"type\": \"InputField\"}]}]}";

    private GameObject _overlay;

    private void StartWithOverlay()
    {
        Engine.Scene("Menu", () => _overlay = Engine.Build(Overlay));
        StartGame();
    }

    private string Panel(string name) => _overlay.transform.Find(name).gameObject.activeSelf ? name : null;

    [Fact]
    public void DeviceLogInAfterConsentFillsTheAccountAndAsksForAName()
    {
        SeedCatalogue();
        // An extra car outside the defaults, which must not show up among the user's goods.
        GSBackend.AddGood("Car_Ghost", "Ghost", "car", currency6Cost: 1);
        // Currency 1 feeds Coins and currency 2 feeds Gems, read back below as 40 and 7.
        GSBackend.Currency[1] = 40;
        GSBackend.Currency[2] = 7;
        GSBackend.ScriptData["LevelCompleted"] = 4;
        GSBackend.ExternalIds["GY"] = "gy-1";
        StartWithOverlay();
        UserManager user = GameManager.Instance.User;
        Assert.Equal("Login", Panel("Login"));
        Assert.Equal(1, _overlay.GetComponent<CanvasGroup>().alpha);

        _overlay.GetComponent<UILogIn>().LogIn("Device");
        Engine.Frame();
        // The log-in waits on the consent dialog and stays LoggedOut until it is confirmed.
        Assert.Equal(UserManager.AuthenticationState.LoggedOut, user.AuthState);
        Assert.Equal("We store your game data on our server. Continue?", Confirm());
        Engine.Frame();

        // Each default good, with - turned into the back end's _, is owned once. The user then
        // lists 5 goods, without Car-Ghost, and owns 4.
        Assert.All(GameSettings.DefaultVirtualGoods, good => Assert.Equal(1, GSBackend.OwnedGoods[good.Replace("-", "_")]));
        Assert.DoesNotContain(user.AllVirtualGoods, good => good.ShortCode == "Car-Ghost");
        Assert.Equal(5, user.AllVirtualGoods.Count);
        Assert.Equal(4, user.VirtualGoods.Count);
        Assert.Equal(new[] { 40, 7, 4 }, new[] { user.Coins, user.Gems, user.LevelCompleted });
        Assert.Equal("gy-1", user.ExternalIDs[Enums.LoginPlatform.GooglePlay]);
        Assert.Equal("Device", PlayerPrefs.GetString("LastLoginPlatform"));
        Assert.Equal("Name", Panel("Name"));

        InputField name = _overlay.GetComponentInChildren<InputField>();
        UILogIn logIn = _overlay.GetComponent<UILogIn>();
        // ab gets the too-short message and PLAYER the prompt to choose a display name; neither
        // reaches the back end.
        foreach (string refused in new[] { "ab", "PLAYER" })
        {
            name.text = refused;
            logIn.SetDisplayName(name);
            Engine.Frame();
            Assert.Equal(refused == "ab" ? "That name is too short" : "Choose a display name", Confirm());
        }
        Assert.Null(GSBackend.DisplayName);
        name.text = "Drifter";
        logIn.SetDisplayName(name);
        Engine.Frame();
        Assert.Equal("Drifter", GSBackend.DisplayName);
        // A valid name fades the overlay's CanvasGroup to 0 and closes the name panel.
        Assert.Equal(0, _overlay.GetComponent<CanvasGroup>().alpha);
        Assert.Null(Panel("Name"));
    }

    [Theory]
    [InlineData("Facebook", "FB")]
    [InlineData("GooglePlay", "GY")]
    public void PlatformLogInConnectsThatPlatform(string platform, string system)
    {
        StartWithOverlay();
        _overlay.GetComponent<UILogIn>().LogIn(platform);
        Confirm();

        Assert.Equal(UserManager.AuthenticationState.LoggedIn, GameManager.Instance.User.AuthState);
        // The back end's id for the platform, set by the log-in, must be copied to the user under
        // the matching platform.
        Assert.Equal(GSBackend.ExternalIds[system], GameManager.Instance.User.ExternalIDs[UserManager.StringToPlatform(system)]);
        Assert.Equal(platform, PlayerPrefs.GetString("LastLoginPlatform"));
    }

    [Fact]
    public void OfflineLogInGoesToTheOfflineScene()
    {
        StartWithOverlay();
        OnlineCheck.isInternetAvailable = false;
        _overlay.GetComponent<UILogIn>().LogIn("Device");
        Confirm();
        Engine.Frame();

        Assert.Equal("Offline", SceneManager.GetActiveScene().name);
        // No request reaches the back end while offline.
        Assert.Empty(GSBackend.Requests);
    }

    [Fact]
    public void ALaterStartLogsInAgainByItself()
    {
        SeedCatalogue();
        StartGame();
        LogIn();
        // Counts the first session's requests, so that only those from the second start are
        // checked below.
        int requests = GSBackend.Requests.Count;

        // Resets the world as a restart would, while the temporary data path keeps the player
        // prefs; FB.IsInitialized is cleared again, as the constructor does.
        Engine.Reset();
        FB.IsInitialized = false;
        StartWithOverlay();
        // The saved last platform makes the overlay open on Logging In without any button press.
        Assert.Equal("Logging In", Panel("Logging In"));
        Engine.Run(1f);

        Assert.Equal(UserManager.AuthenticationState.LoggedIn, GameManager.Instance.User.AuthState);
        Assert.Equal(4, GameManager.Instance.User.VirtualGoods.Count);
        // Default goods are not bought again on a later log-in.
        Assert.DoesNotContain(GSBackend.Requests.Skip(requests), request => request.GetString("@class") == ".BuyVirtualGoodsRequest");
    }

    [Fact]
    public void PushRegistrationRunsOncePerLogIn()
    {
        StartGame();
        LogIn();
        // A second log-in in the same session sends no new registration. After LogOut the next
        // log-in registers again, giving two in all.
        LogIn();
        Assert.True(GameManager.Instance.Stats.GetPlayerPrefBool("PushRegistrationSet"));
        GameManager.Instance.User.LogOut();
        LogIn();

        GSData[] registrations = GSBackend.Requests.Where(request => request.GetString("@class") == ".PushRegistrationRequest").ToArray();
        Assert.Equal(2, registrations.Length);
        Assert.All(registrations, request => Assert.Equal("FCM", request.GetString("deviceOS")));
        Assert.False(string.IsNullOrEmpty(registrations[0].GetString("pushId")));
    }
}
