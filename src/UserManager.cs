/*
 * Keeps the signed-in player's account state (name, currencies, level and daily progress, owned
 * goods, linked platform IDs, leaderboard scores, achievements) and mirrors it from the GameSparks
 * backend. A login authenticates with Facebook, Google Play or the device, then with GameSparks.
 * On success it loads the virtual goods catalog, whose reply triggers the account refresh; that
 * refresh sets AuthState to LoggedIn, checks achievements and fetches leaderboard scores. Most
 * writes send a GameSparks event and refresh account details in its reply, so local fields follow
 * the server instead of being changed in place. The catalog must be loaded before a refresh,
 * because owned goods are matched against it.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Crosstales.OnlineCheck;
using Facebook.Unity;
using Firebase;
using Firebase.Messaging;
using GameAnalyticsSDK;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using LeaderboardData = GameSparks.Api.Responses.LeaderboardDataResponse._LeaderboardData;
using EventResponse = GameSparks.Api.Responses.LogEventResponse;
using PushRegistrationResponse = GameSparks.Api.Responses.PushRegistrationResponse;

#endregion

/// <summary>
/// Implements IUpdate through OnUpdate, which has to be polled repeatedly for the delayed
/// auto-login and the Facebook avatar download to complete.
/// </summary>
public class UserManager : Manager, IUpdate
{
    #region User Variables

    public string DisplayName;
    public int Coins;
    public int Gems;
    private int _levelCompleted;
    /// <summary>
    /// When GameSettings.UnlockAllLevels is on, the getter reports int.MaxValue so every level
    /// compares as completed. The stored value is still written by each refresh, and turning the
    /// flag off shows the real progress again.
    /// </summary>
    public int LevelCompleted
    {
        get { return GameSettings.UnlockAllLevels ? int.MaxValue : _levelCompleted; }
        set { _levelCompleted = value; }
    }

    /// <summary>
    /// RewardCollected, DailyAvailable, DailyChallengeProgress and DailyChallenge are only assigned
    /// from account ScriptData; a key the server leaves out keeps its previous local value.
    /// </summary>
    public int RewardCollected;
    public bool DailyAvailable;
    public int DailyChallengeProgress;
    public string DailyChallenge;

    #endregion

    #region State And Account Variables

    /// <summary>
    /// Only assigned from the account's ScriptData in UpdateUserDetails; AddGems with isPurchase
    /// sets the server-side property that feeds it.
    /// </summary>
    public bool AdsDisabled;
    public string ID;
    /// <summary>
    /// LoggingIn is set when a login starts or an auto-login is scheduled. LoggedIn is reached
    /// through a successful account refresh, a demo auto-login, or a failed link restoring the
    /// previous state.
    /// </summary>
    public AuthenticationState AuthState;

    public enum AuthenticationState
    {
        LoggedOut,
        LoggingIn,
        LoggedIn
    }

    public Sprite Avatar;
    /// <summary>
    /// Pending Facebook profile picture download, started by UpdateUserDetails when no avatar is
    /// set, then turned into a sprite and cleared by OnUpdate.
    /// </summary>
    private WWW _www;

    /// <summary>
    /// LogIn and GetLeaderboard check this first. Offline, LogIn shows the offline screen and
    /// GetLeaderboard returns a local placeholder entry.
    /// </summary>
    public bool InternetConnection => OnlineCheck.isInternetAvailable;

    /// <summary>
    /// Time.time deadline for the scheduled auto-login; 0 means none is pending. FBInitCallback
    /// sets it to one second ahead, and OnUpdate resets it to 0 after running AutoLogin.
    /// </summary>
    private float _autoLoginTime;
    private bool _linkPlatform;

    private Action<bool> _loginCallback;

    #endregion

    #region Lists

    /// <summary>
    /// Owned goods, rebuilt from scratch on every refresh and holding only entries that also exist
    /// in AllVirtualGoods.
    /// </summary>
    public List<VirtualGood> VirtualGoods = new List<VirtualGood>();
    /// <summary>
    /// Catalog of goods that GameSparks lists and the local resources also contain, with short
    /// codes stored in hyphen form.
    /// </summary>
    public List<VirtualGood> AllVirtualGoods = new List<VirtualGood>();
    /// <summary>
    /// Rebuilt on every refresh from the account's "FB", "GY" and "GC" external IDs, so Device
    /// never appears as a key.
    /// </summary>
    public Dictionary<Enums.LoginPlatform, string> ExternalIDs = new Dictionary<Enums.LoginPlatform, string>();
    /// <summary>
    /// Selects the reward in CollectDailyReward; days 1 to 5 have a branch there.
    /// </summary>
    public int DailyDay = 1;
    /// <summary>
    /// Leaderboard short code to score, replaced by GetLeaderboardEntries; CheckAchievements reads
    /// its "Career.Level.N" keys.
    /// </summary>
    public Dictionary<string, int> LeaderboardScores = new Dictionary<string, int>();
    /// <summary>
    /// Taken from the account location; it is sent with endless scores and forms part of the local
    /// leaderboard short code.
    /// </summary>
    public string Country = string.Empty;
    public List<string> Achievements = new List<string>();

    #endregion


    /// <summary>
    /// Firebase messaging token, stored by OnFireBaseTokenReceived just before PushRegistration
    /// sends it.
    /// </summary>
    private String _pushToken = String.Empty;

    /// <summary>
    /// Configures and activates Play Games before any login, so its Authenticate, GetServerAuthCode
    /// and Social.localUser are ready. It then starts Facebook and subscribes to GameSparks
    /// achievement messages.
    /// </summary>
    public UserManager()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .RequestServerAuthCode(false)
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // FB.Init completes asynchronously through FBInitCallback, which may schedule the
        // auto-login. If Facebook is already initialized, the app is only activated and no
        // auto-login is scheduled here.
        if (!FB.IsInitialized)
            FB.Init(FBInitCallback);
        else
            FB.ActivateApp();

        // The handler mirrors each GameSparks-earned achievement to Play Games and refreshes the
        // account.
        AchievementEarnedMessage.Listener += AchievementEarnedHandler;
    }

    #region Facebook

    /// <summary>
    /// Rather than logging in at once, it sets _autoLoginTime so that OnUpdate runs AutoLogin about
    /// a second later.
    /// </summary>
    private void FBInitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();

            // A demo build always schedules the auto-login, even when no platform has been stored.
            if (PlayerPrefs.HasKey("LastLoginPlatform") || GameSettings.BuildType == Enums.BuildType.Demo)
            {
                AuthState = AuthenticationState.LoggingIn;
                _autoLoginTime = Time.time + 1;
            }
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    #endregion

    /// <summary>
    /// Runs after every successful login, but only acts while the "PushRegistrationSet" pref is
    /// false. PushRegistration sets it on success and LogOut clears it. If Firebase dependencies
    /// are still unavailable after FixDependenciesAsync, no token handler is attached.
    /// </summary>
    private void SetUpPushNotifications()
    {
        if (!Singleton<GameManager>.Instance.Stats.GetPlayerPrefBool("PushRegistrationSet"))
        {
            if (FirebaseApp.CheckDependencies() == DependencyStatus.Available)
                FirebaseMessaging.TokenReceived += OnFireBaseTokenReceived;
            else
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    if (FirebaseApp.CheckDependencies() == DependencyStatus.Available)
                        FirebaseMessaging.TokenReceived += OnFireBaseTokenReceived;
                });
        }
    }

    /// <summary>
    /// Sends the token as an "FCM" registration, then unsubscribes so later token events in this
    /// session are not sent again.
    /// </summary>
    private void OnFireBaseTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("FireBase Token Received");
        _pushToken = token.Token;
        PushRegistration("FCM");
        FirebaseMessaging.TokenReceived -= OnFireBaseTokenReceived;
    }

    #region AutoLogin

    /// <summary>
    /// A demo build signs in locally, with no GameSparks call: AuthState becomes LoggedIn, ID stays
    /// unset, and the avatar is a random bundled one (ordering by fresh Guids shuffles the list).
    /// Otherwise the stored platform string is replayed.
    /// </summary>
    private void AutoLogin()
    {
        if (GameSettings.BuildType == Enums.BuildType.Demo)
        {
            AuthState = AuthenticationState.LoggedIn;
            DisplayName = "Player";
            Avatar = Singleton<GameManager>.Instance.Resources.Avatars.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
        }
        else if (PlayerPrefs.HasKey("LastLoginPlatform"))
        {
            // The stored strings are the same ones the success handlers in LogIn write, and each
            // value matches only one of these branches.
            if (PlayerPrefs.GetString("LastLoginPlatform") == "Facebook")
                LogIn(Enums.LoginPlatform.Facebook);

            if (PlayerPrefs.GetString("LastLoginPlatform") == "GooglePlay")
                LogIn(Enums.LoginPlatform.GooglePlay);

            if (PlayerPrefs.GetString("LastLoginPlatform") == "Device")
                LogIn(Enums.LoginPlatform.Device);

            if (PlayerPrefs.GetString("LastLoginPlatform") == "GameCenter")
                LogIn(Enums.LoginPlatform.GameCenter);
        }
    }

    #endregion

    #region LogIn

    /// <summary>
    /// With linkPlatform true, the call attaches another platform to the signed-in account and is
    /// ignored unless already LoggedIn. SetSwitchIfPossible(!linkPlatform) and
    /// SetErrorOnSwitch(linkPlatform) let a normal login switch to the account that owns the
    /// platform, while a link fails with "errorOnSwitch" instead. Success does not set LoggedIn:
    /// the catalog-then-details chain does, so loginCallback(true) fires before account data has
    /// arrived.
    /// </summary>
    public void LogIn(Enums.LoginPlatform platform, bool linkPlatform = false, Action<bool> loginCallback = null)
    {
        if (linkPlatform && AuthState != AuthenticationState.LoggedIn)
            return;

        // Offline, AuthState is left as it was and loginCallback is never invoked.
        if (!InternetConnection)
        {
            Singleton<GameManager>.Instance.UI.Transition("Offline");
            return;
        }

        // The matching Complete event is sent from each platform's success handler.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "User", "Log In");
        AuthState = AuthenticationState.LoggingIn;
        // A failed link leaves the account as it was, so its platform stays for the next auto-login.
        if (!linkPlatform)
            PlayerPrefs.DeleteKey("LastLoginPlatform");

        if (platform == Enums.LoginPlatform.Facebook)
        {
            GameAnalytics.NewDesignEvent("User:Authentication:Attempt:Facebook");
            var facebookPermissions = new List<string> {"public_profile", "email", "user_friends"};

            // The result argument is not read; FB.IsLoggedIn decides, so a cancelled or failed
            // dialog both take the else branch.
            FB.LogInWithReadPermissions(facebookPermissions, loginResult =>
            {
                //Check if we're logged in...
                if (FB.IsLoggedIn)
                {
                    Debug.Log("Facebook: Logged in");

                    //Log in to GameSparks using the Facebook OAuth Token
                    new FacebookConnectRequest()
                        .SetAccessToken(AccessToken.CurrentAccessToken.TokenString)
                        .SetSwitchIfPossible(!linkPlatform)
                        .SetErrorOnSwitch(linkPlatform).Send(successResponse =>
                        {
                            Debug.Log("GS: Logged in with Facebook");
                            // Written only after GameSparks accepts the login, so auto-login
                            // replays a platform that has worked. A successful link also makes the
                            // linked platform the stored one.
                            PlayerPrefs.SetString("LastLoginPlatform", "Facebook");

                            if (successResponse.NewPlayer == true)
                                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Register");

                            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Log In");
                            GameAnalytics.NewDesignEvent("User:Authentication:Success:Facebook");

                            // Fire-and-forget event; its response is ignored.
                            new LogEventRequest_Set_Daily_Reminder().Send(dailyReminder => { });
                            // Starts the chain that loads the catalog and then the account
                            // details, which is what finally sets LoggedIn.
                            UpdateVirtualGoodsList();

                            // Default goods are bought in parallel with the catalog load; each
                            // purchase triggers its own refresh when it succeeds.
                            if (successResponse.NewPlayer == true)
                                GrantDefaultVirtualGoods();

                            SetUpPushNotifications();

                            if (loginCallback != null)
                                loginCallback(true);
                        }, errorResponse =>
                        {
                            // This key appears only in link mode, when the Facebook identity
                            // already belongs to another GameSparks account.
                            if (errorResponse.Errors.ContainsKey("errorOnSwitch"))
                                Singleton<GameManager>.Instance.UI.ShowNotification(
                                    ScriptLocalization.Menu.Notification_Title_LogInFailed,
                                    "Facebook already linked to another account");
                            else
                                Singleton<GameManager>.Instance.UI.ShowNotification(
                                    ScriptLocalization.Menu.Notification_Title_LogInFailed,
                                    ScriptLocalization.Menu.Notification_Msg_LogInFailedDrifty);

                            Debug.Log("GS: Failed to log in: " + errorResponse.Errors.JSON);
                            GameAnalytics.NewDesignEvent("User:Authentication:Error:GameSparks");

                            // On a failed link the player is still signed in to the previous
                            // account, so the state goes back to LoggedIn; a plain login ends
                            // LoggedOut.
                            AuthState = AuthenticationState.LoggedOut;

                            if (linkPlatform)
                                AuthState = AuthenticationState.LoggedIn;

                            if (loginCallback != null)
                                loginCallback(false);
                        });
                }
                else
                {
                    Debug.Log("Facebook: Failed to log in");
                    Singleton<GameManager>.Instance.UI.ShowNotification(
                        ScriptLocalization.Menu.Notification_Title_LogInFailed,
                        ScriptLocalization.Menu.Notification_Msg_LogInFailedFB);
                    GameAnalytics.NewDesignEvent("User:Authentication:Error:Facebook");

                    AuthState = AuthenticationState.LoggedOut;

                    if (linkPlatform)
                        AuthState = AuthenticationState.LoggedIn;

                    if (loginCallback != null)
                        loginCallback(false);
                }
            });
        }
        else if (platform == Enums.LoginPlatform.Device)
        {
            GameAnalytics.NewDesignEvent("User:Authentication:Attempt:Device");

            // Device authentication has no switch or link options, so its failure always ends
            // LoggedOut.
            new DeviceAuthenticationRequest()
                .Send(successResponse =>
                    {
                        Debug.Log("GS: Logged In With Device");
                        PlayerPrefs.SetString("LastLoginPlatform", "Device");

                        if (successResponse.NewPlayer == true)
                            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Register");

                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Log In");
                        GameAnalytics.NewDesignEvent("User:Authentication:Success:Device");

                        new LogEventRequest_Set_Daily_Reminder().Send(dailyReminder => { });
                        UpdateVirtualGoodsList();

                        if (successResponse.NewPlayer == true)
                            GrantDefaultVirtualGoods();

                        SetUpPushNotifications();

                        if (loginCallback != null)
                            loginCallback(true);
                    },
                    errorResponse =>
                    {
                        Debug.Log("GS: Failed to log in");
                        Singleton<GameManager>.Instance.UI.ShowNotification(
                            ScriptLocalization.Menu.Notification_Title_LogInFailed,
                            ScriptLocalization.Menu.Notification_Msg_LogInFailedDrifty);
                        GameAnalytics.NewDesignEvent("User:Authentication:Error:GameSparks");

                        AuthState = AuthenticationState.LoggedOut;

                        if (loginCallback != null)
                            loginCallback(false);
                    });
        }
        else if (platform == Enums.LoginPlatform.GooglePlay)
        {
            GameAnalytics.NewDesignEvent("User:Authentication:Attempt:Google Play");

            // On success, the Play Games server auth code is exchanged with GameSparks. The
            // display name comes from Social.localUser, which Play Games serves once the
            // constructor has activated it.
            PlayGamesPlatform.Instance.Authenticate((success, message) =>
            {
                Debug.Log("Google Play: Logged in > " + success);

                if (success)
                {
                    // Available because the constructor's configuration calls
                    // RequestServerAuthCode.
                    var googlePlayAuthToken = PlayGamesPlatform.Instance.GetServerAuthCode();
                    Debug.Log("Google Play: Server auth code received");

                    new GooglePlayConnectRequest()
                        .SetSwitchIfPossible(!linkPlatform)
                        .SetErrorOnSwitch(linkPlatform)
                        .SetCode(googlePlayAuthToken)
                        .SetRedirectUri("http://www.gamesparks.com/oauth2callback")
                        .SetDisplayName(Social.localUser.userName)
                        .Send(
                            successResponse =>
                            {
                                Debug.Log("GS: Logged In With Google Play");
                                PlayerPrefs.SetString("LastLoginPlatform", "GooglePlay");

                                if (successResponse.NewPlayer == true)
                                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Register");

                                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Log In");
                                GameAnalytics.NewDesignEvent("User:Authentication:Success:Google Play");

                                new LogEventRequest_Set_Daily_Reminder().Send(dailyReminder => { });
                                UpdateVirtualGoodsList();

                                if (successResponse.NewPlayer == true)
                                    GrantDefaultVirtualGoods();

                                SetUpPushNotifications();

                                if (loginCallback != null)
                                    loginCallback(true);
                            },
                            errorResponse =>
                            {
                                // Same link-conflict case as in the Facebook branch.
                                if (errorResponse.Errors.ContainsKey("errorOnSwitch"))
                                    Singleton<GameManager>.Instance.UI.ShowNotification(
                                        ScriptLocalization.Menu.Notification_Title_LogInFailed,
                                        "Google Play is already linked to another account");
                                else
                                    Singleton<GameManager>.Instance.UI.ShowNotification(
                                        ScriptLocalization.Menu.Notification_Title_LogInFailed,
                                        ScriptLocalization.Menu.Notification_Msg_LogInFailedDrifty);

                                Debug.Log("GS: Failed to log in: " + errorResponse.JSONString);
                                GameAnalytics.NewDesignEvent("User:Authentication:Error:GameSparks");

                                AuthState = AuthenticationState.LoggedOut;

                                // Same restore as the Facebook branch: a failed link leaves the
                                // existing session signed in.
                                if (linkPlatform)
                                    AuthState = AuthenticationState.LoggedIn;

                                if (loginCallback != null)
                                    loginCallback(false);
                            });
                }
                else
                {
                    Debug.Log("Google Play: Error loggin in > " + message);
                    Singleton<GameManager>.Instance.UI.ShowNotification(
                        ScriptLocalization.Menu.Notification_Title_LogInFailed, "Error logging in to Google Play");
                    GameAnalytics.NewDesignEvent("User:Authentication:Error:Google Play");

                    AuthState = AuthenticationState.LoggedOut;

                    // Play Games sign-in failure during a link also keeps the current account
                    // signed in.
                    if (linkPlatform)
                        AuthState = AuthenticationState.LoggedIn;

                    if (loginCallback != null)
                        loginCallback(false);
                }
            }, false);
        }
        else if (platform == Enums.LoginPlatform.GameCenter)
        {
        }
    }

    /// <summary>
    /// Registers _pushToken with GameSparks under the given OS label. Success sets the pref so
    /// later logins skip Firebase setup; on error the pref stays false, so the next login tries
    /// again.
    /// </summary>
    private void PushRegistration(string deviceOS = "FCM")
    {
        new PushRegistrationRequest()
            .SetPushId(_pushToken)
            .SetDeviceOS(deviceOS)
            .Send(response =>
            {
                if (response.HasErrors)
                    Debug.Log("Push registration error: " + response.JSONString);
                else
                {
                    Debug.Log("Registered for Push Messages");
                    Singleton<GameManager>.Instance.Stats.SetPlayerPref("PushRegistrationSet", true);
                }
            });
    }

    #endregion

    #region LogOut

    /// <summary>
    /// PlayerPrefs.Save writes the removed platform at once, so a restart does not auto-login
    /// again. GS.Reset ends the GameSparks session. Only the name and avatar are cleared: Coins,
    /// Gems, VirtualGoods, ExternalIDs and ID keep their last values until the next refresh.
    /// </summary>
    public void LogOut()
    {
        PlayerPrefs.DeleteKey("LastLoginPlatform");
        PlayerPrefs.Save();
        GS.Reset();

        AuthState = AuthenticationState.LoggedOut;
        DisplayName = null;
        Avatar = null;

        if (FB.IsLoggedIn)
            FB.LogOut();

        // Cleared so the next login registers push messages again.
        Singleton<GameManager>.Instance.Stats.SetPlayerPref("PushRegistrationSet", false);

        if (PlayGamesPlatform.Instance.IsAuthenticated())
            PlayGamesPlatform.Instance.SignOut();
    }

    #endregion

    #region Update User Details

    /// <summary>
    /// Central refresh that copies the GameSparks account into the local fields. callBack runs with
    /// callBackParameter only when the request succeeds; on an error it returns early and the
    /// callback is never invoked. Order inside matters: goods are matched against AllVirtualGoods,
    /// achievements are checked before the leaderboard fetch, and AuthState becomes LoggedIn just
    /// before leaderboards are requested.
    /// </summary>
    private void UpdateUserDetails(Action<string> callBack = null, string callBackParameter = null)
    {
        new AccountDetailsRequest()
            .Send(accountDetails =>
            {
                if (accountDetails.HasErrors)
                {
                    Debug.Log("Error getting account details: " + accountDetails.Errors.JSON);
                    return;
                }

                if (accountDetails.ScriptData != null)
                {
                    // The account name is used only when the server flag DisplayNameSet is true,
                    // and SetDisplayName writes that flag. A missing or false flag, or no
                    // ScriptData at all, leaves DisplayName null.
                    if (accountDetails.ScriptData.ContainsKey("DisplayNameSet") &&
                        accountDetails.ScriptData.GetBoolean("DisplayNameSet") == true)
                        DisplayName = accountDetails.DisplayName;
                    else
                        DisplayName = null;

                    if (accountDetails.ScriptData.ContainsKey("AdsDisabled"))
                        AdsDisabled = accountDetails.ScriptData.GetBoolean("AdsDisabled") == true;

                    if (accountDetails.ScriptData.ContainsKey("LevelCompleted"))
                        LevelCompleted = accountDetails.ScriptData.GetInt("LevelCompleted").Value;

                    if (accountDetails.ScriptData.ContainsKey("RewardCollected"))
                        RewardCollected = accountDetails.ScriptData.GetInt("RewardCollected").Value;

                    if (accountDetails.ScriptData.ContainsKey("DailyDay"))
                        DailyDay = accountDetails.ScriptData.GetInt("DailyDay").Value;

                    if (accountDetails.ScriptData.ContainsKey("DailyAvailable"))
                        DailyAvailable = accountDetails.ScriptData.GetBoolean("DailyAvailable") == true;

                    if (accountDetails.ScriptData.ContainsKey("DailyChallenge"))
                        DailyChallenge = accountDetails.ScriptData.GetString("DailyChallenge");

                    if (accountDetails.ScriptData.ContainsKey("DailyChallengeProgress"))
                        DailyChallengeProgress = accountDetails.ScriptData.GetInt("DailyChallengeProgress").Value;

                    // Caps the stored value, so a server value of 130 becomes 100; values at or
                    // below 100 pass unchanged.
                    if (DailyChallengeProgress > 100)
                        DailyChallengeProgress = 100;
                }
                else
                    DisplayName = null;

                // Currency1 holds coins and Currency2 holds gems; both server values are cast from
                // long to int.
                Coins = (int) accountDetails.Currency1.Value;
                Gems = (int) accountDetails.Currency2.Value;
                Country = accountDetails.Location.Country;

                if (accountDetails.Achievements != null)
                    Achievements = accountDetails.Achievements;

                // Server keys use underscores and catalog codes use hyphens, so "a_b" is looked up
                // as "a-b". Entries with quantity 0 or less, and owned goods missing from the
                // catalog, are left out.
                VirtualGoods = new List<VirtualGood>();

                foreach (var kvp in accountDetails.VirtualGoods.BaseData)
                    if (Convert.ToInt32(kvp.Value) > 0)
                    {
                        var shortCode = kvp.Key.Replace("_", "-");
                        var virtualGood =
                            AllVirtualGoods.Where(x => x.ShortCode == shortCode).FirstOrDefault();

                        if (virtualGood != null)
                            VirtualGoods.Add(virtualGood);
                    }

                // Uses the same "FB", "GY" and "GC" codes as PlatformToString and
                // StringToPlatform.
                ExternalIDs = new Dictionary<Enums.LoginPlatform, string>();

                if (accountDetails.ExternalIds.ContainsKey("FB"))
                    ExternalIDs.Add(Enums.LoginPlatform.Facebook, accountDetails.ExternalIds.GetString("FB"));

                if (accountDetails.ExternalIds.ContainsKey("GY"))
                    ExternalIDs.Add(Enums.LoginPlatform.GooglePlay, accountDetails.ExternalIds.GetString("GY"));

                if (accountDetails.ExternalIds.ContainsKey("GC"))
                    ExternalIDs.Add(Enums.LoginPlatform.GameCenter, accountDetails.ExternalIds.GetString("GC"));

                // The avatar is chosen once per session. A Facebook-linked account downloads its
                // 200x200 profile picture for OnUpdate to convert; any other account gets a random
                // bundled avatar. LogOut clears it, so the next login picks again.
                if (Avatar == null)
                {
                    if (accountDetails.ExternalIds.ContainsKey("FB"))
                        _www = new WWW("http://graph.facebook.com/" + accountDetails.ExternalIds.GetString("FB") +
                                       "/picture?width=200&height=200");
                    else
                        Avatar = Singleton<GameManager>.Instance.Resources.Avatars
                            .OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                }

                // Runs before GetLeaderboardEntries, so it sees the previous scores. On the first
                // refresh of a run, LeaderboardScores is still empty and "Cones_All" cannot
                // unlock.
                CheckAchievements();

                ID = accountDetails.UserId;
                AuthState = AuthenticationState.LoggedIn;

                // Asynchronous, so callBack below fires before the new scores arrive.
                GetLeaderboardEntries();

                if (callBack != null)
                    callBack(callBackParameter);
            });
    }

    #endregion

    #region Virtual Goods List

    /// <summary>
    /// AllVirtualGoods is emptied at once and stays empty until the reply arrives. A good is kept
    /// only if its hyphen-form short code is in Resources.AvailableItems. Missing Currency2 or
    /// Currency6 costs become 0. The reply then refreshes account details, so ownership is matched
    /// against the fresh catalog.
    /// </summary>
    private void UpdateVirtualGoodsList()
    {
        AllVirtualGoods = new List<VirtualGood>();

        new ListVirtualGoodsRequest()
            .Send(response =>
            {
                foreach (var virtualGood in response.VirtualGoods)
                    if (Singleton<GameManager>.Instance.Resources.AvailableItems
                            .Contains(virtualGood.ShortCode.Replace("_", "-")))
                    {
                        long hardCost = virtualGood.Currency2Cost ?? 0, softCost = virtualGood.Currency6Cost ?? 0;

                        var newVirtualGood = new VirtualGood(virtualGood.Name,
                            virtualGood.ShortCode.Replace("_", "-"),
                            (int) hardCost,
                            (int) softCost,
                            virtualGood.Tags);
                        AllVirtualGoods.Add(newVirtualGood);
                    }

                UpdateUserDetails();
            });
    }

    #endregion

    /// <summary>
    /// Polled work: it finishes the avatar download and fires the delayed auto-login.
    /// </summary>
    public void OnUpdate()
    {
        if (_www != null && _www.isDone && Avatar == null)
        {
            try
            {
                // The rect matches the 200x200 size requested in the picture URL, with the pivot
                // at the bottom-left corner. Any exception is caught, and _www is cleared either
                // way, so a failed download is not retried.
                Avatar = Sprite.Create(_www.texture, new Rect(0f, 0f, 200f, 200f), new Vector2(0f, 0f));
            }
            catch
            {
                Debug.Log("Could not create sprite for leaderboard entry");
            }

            _www = null;
        }

        // Fires once: resetting the deadline to 0 stops it from repeating on the next poll.
        if (_autoLoginTime != 0 && Time.time > _autoLoginTime)
        {
            AutoLogin();
            _autoLoginTime = 0;
        }
    }

    #region Platform Linking/Unlinking

    /// <summary>
    /// Delegates to LogIn in link mode; if not LoggedIn, nothing happens and the callback is not
    /// invoked.
    /// </summary>
    public void LinkPlatform(Enums.LoginPlatform platform, Action<bool> loginCallback = null)
    {
        LogIn(platform, true, loginCallback);
    }

    /// <summary>
    /// A Device login cannot be unlinked, so the callback gets false at once. Other platforms are
    /// disconnected by their GameSparks system ID ("FB", "GY", "GC"). Success removes the local
    /// entry without a full refresh. A dialog reports either result, and the callback receives
    /// whether the request succeeded.
    /// </summary>
    public void UnlinkPlatform(Enums.LoginPlatform platform, Action<bool> unlinkCallback = null)
    {
        if (platform != Enums.LoginPlatform.Device)
            new SocialDisconnectRequest()
                .SetSystemId(PlatformToString(platform))
                .Send(response =>
                {
                    if (!response.HasErrors)
                    {
                        ExternalIDs.Remove(platform);
                        Singleton<GameManager>.Instance.UI.ShowDialog(
                            ScriptLocalization.Menu.Dialog_PlatformUnlinked);
                    }
                    else
                        Singleton<GameManager>.Instance.UI.ShowDialog(ScriptLocalization.Menu.Error + ": " +
                                                                      response.Errors.JSON);

                    if (unlinkCallback != null)
                        unlinkCallback(!response.HasErrors);
                });
        else if (unlinkCallback != null)
            unlinkCallback(false);
    }

    #endregion

    #region Platform String Conversions

    /// <summary>
    /// Maps an external-ID code to a platform; "GY" gives GooglePlay, while null or any unknown
    /// string such as "XX" falls back to Device.
    /// </summary>
    public static Enums.LoginPlatform StringToPlatform(string platformString)
    {
        var platformType = Enums.LoginPlatform.Device;

        if (platformString == "FB")
            platformType = Enums.LoginPlatform.Facebook;

        if (platformString == "GY")
            platformType = Enums.LoginPlatform.GooglePlay;

        if (platformString == "GC")
            platformType = Enums.LoginPlatform.GameCenter;

        return platformType;
    }

    /// <summary>
    /// Inverse of StringToPlatform, except that Device maps to "Device", which is not one of the
    /// external-ID codes.
    /// </summary>
    public static string PlatformToString(Enums.LoginPlatform platform)
    {
        var platformString = "Device";

        if (platform == Enums.LoginPlatform.Facebook)
            platformString = "FB";

        if (platform == Enums.LoginPlatform.GooglePlay)
            platformString = "GY";

        if (platform == Enums.LoginPlatform.GameCenter)
            platformString = "GC";

        return platformString;
    }

    #endregion

    #region Bool Checks

    /// <summary>
    /// True when Facebook, Game Center or Google Play appears in ExternalIDs, as set by the last
    /// refresh or unlink; Device never counts.
    /// </summary>
    public bool HasLinkedPlatform()
    {
        if (ExternalIDs.ContainsKey(Enums.LoginPlatform.Facebook) ||
            ExternalIDs.ContainsKey(Enums.LoginPlatform.GameCenter) ||
            ExternalIDs.ContainsKey(Enums.LoginPlatform.GooglePlay))
            return true;
        return false;
    }

    #endregion

    #region Grant Default Resources

    /// <summary>
    /// Each default good is bought with currency type 3 and no callbacks. Every success refreshes
    /// the account on its own, and failures are only logged.
    /// </summary>
    public void GrantDefaultVirtualGoods()
    {
        foreach (var asset in GameSettings.DefaultVirtualGoods)
            BuyVirtualGood(asset, null, null, 3);
    }

    #endregion

    #region Account Deletion

    /// <summary>
    /// On success the player is notified and logged out; on failure, local state and the session
    /// stay as they were.
    /// </summary>
    public void DeleteAccount()
    {
        new LogEventRequest_Delete_Account()
            .Send(response =>
            {
                if (!response.HasErrors)
                {
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Delete Account");
                    Singleton<GameManager>.Instance.UI.ShowNotification(
                        ScriptLocalization.Menu.Notification_Title_AccountDeleted,
                        ScriptLocalization.Menu.Notification_Msg_AccountDeleted);
                    LogOut();
                }
                else
                {
                    Singleton<GameManager>.Instance.UI.ShowNotification(
                        ScriptLocalization.Menu.Notification_Title_AccountDeletionFailed,
                        ScriptLocalization.Menu.Notification_Msg_AccountDeletionFailed);
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    #endregion

    #region Details Handling

    /// <summary>
    /// Names of two characters or fewer are ignored without feedback ("Al" is dropped, "Ali" is
    /// sent), and a null name throws on Length. After the server accepts the name, the
    /// DisplayNameSet property is sent fire-and-forget and DisplayName is set directly, with no
    /// refresh.
    /// </summary>
    public void SetDisplayName(string displayName)
    {
        if (displayName.Length > 2)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "User", "Display Name Set");

            new ChangeUserDetailsRequest()
                .SetDisplayName(displayName)
                .Send(response =>
                {
                    if (response.HasErrors)
                    {
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "User", "Display Name Set");
                        return;
                    }
                    else
                        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "User", "Display Name Set");

                    new LogEventRequest_Properties()
                        .Set_DisplayNameSet("true")
                        .Send(propertiesResponse => { });
                    DisplayName = displayName;
                });
        }
    }

    /// <summary>
    /// Only positive values are sent. The refresh runs whatever the reply holds, so LevelCompleted
    /// then shows the server's value.
    /// </summary>
    public void SetLevelCompleted(int levelCompleted)
    {
        if (levelCompleted > 0)
            new LogEventRequest_Properties()
                .Set_LevelCompleted(levelCompleted)
                .Send(propertiesResponse => { UpdateUserDetails(); });
    }

    /// <summary>
    /// Same pattern as SetLevelCompleted: positive values only, then a refresh whatever the reply
    /// holds.
    /// </summary>
    public void SetRewardCollected(int rewardCollected)
    {
        if (rewardCollected > 0)
            new LogEventRequest_Properties()
                .Set_RewardCollected(rewardCollected)
                .Send(propertiesResponse => { UpdateUserDetails(); });
    }

    /// <summary>
    /// No range check here: zero or negative values are sent too. The local value only changes
    /// through the refresh, which caps it at 100.
    /// </summary>
    public void AddDailyChallengeProgress(int progress)
    {
        new LogEventRequest_Properties()
            .Set_DailyChallengeProgress(progress)
            .Send(dailyResponse => { UpdateUserDetails(); });
    }

    #endregion

    #region Friends

    /// <summary>
    /// An error reply is only logged. Each friend becomes a Player carrying its ID, display name
    /// and external IDs. callBack is invoked without a null check, so callers must pass one.
    /// </summary>
    public void GetFriends(Action<List<Player>> callBack)
    {
        new ListGameFriendsRequest()
            .Send(response =>
            {
                if (response.HasErrors)
                    Debug.Log("Error getting game friends");

                var players = new List<Player>();

                foreach (var friend in response.Friends)
                    players.Add(new Player(friend.Id, friend.DisplayName, friend.ExternalIds));

                callBack(players);
            });
    }

    #endregion

    #region Achievements

    /// <summary>
    /// Unlocks three achievements from local state. "Cars_10" needs ten or more owned goods of car
    /// type. "Coins_100" needs at least 100 coins, and UnlockAchievement itself skips one already
    /// held. "Cones_All" needs a score on every career level from 1 to 50.
    /// </summary>
    private void CheckAchievements()
    {
        if (!Achievements.Contains("Cars_10"))
            if (VirtualGoods.Where(x => x.Type == Enums.VirtualGoodType.Car).Count() >= 10)
                UnlockAchievement("Cars_10");

        if (Coins >= 100)
            UnlockAchievement("Coins_100");

        if (!Achievements.Contains("Cones_All"))
        {
            const int levelCount = 50;
            var achieved = true;

            // Level 7 is looked up as leaderboard "Career.Level.7" and resource "Level 007". A
            // level with no score, or with a score below its largest target, stops the loop. For
            // targets {100, 250, 400} and score 300, 300 < 400, so the achievement is not granted.
            // A level with no targets yields 0 and passes.
            for (int i = 1; i <= levelCount; i++)
            {
                if (LeaderboardScores.ContainsKey("Career.Level." + i))
                {
                    var minLevelTarget =
                        Singleton<GameManager>.Instance.Resources.Levels["Level " + i.ToString("D3")].Targets.OrderBy(
                            x => x).LastOrDefault();

                    if (LeaderboardScores["Career.Level." + i] < minLevelTarget)
                    {
                        achieved = false;
                        break;
                    }
                }
                else
                {
                    achieved = false;
                    break;
                }
            }

            if (achieved)
                UnlockAchievement("Cones_All");
        }
    }

    #endregion

    #region Daily Challenge Reward

    /// <summary>
    /// The reward is chosen from DailyDay as held before this refresh, because UpdateUserDetails
    /// only changes it in its own later reply. Days 1 and 3 grant coins and then run CheckUnlock,
    /// days 2 and 4 grant gems (DailyRewards indices 0 to 3), day 5 opens the unlock screen, and
    /// any other day grants nothing.
    /// </summary>
    public void CollectDailyReward()
    {
        new LogEventRequest_Properties()
            .Set_DailyCollected("true")
            .Send(propertiesResponse =>
            {
                UpdateUserDetails();

                if (DailyDay == 1)
                    AddCoins(GameSettings.DailyRewards[0], CheckUnlock);

                if (DailyDay == 2)
                    AddGems(GameSettings.DailyRewards[1]);

                if (DailyDay == 3)
                    AddCoins(GameSettings.DailyRewards[2], CheckUnlock);

                if (DailyDay == 4)
                    AddGems(GameSettings.DailyRewards[3]);

                if (DailyDay == 5)
                {
                    Singleton<GameManager>.Instance.UI.UnlockType = Enums.UnlockType.DailyReward;
                    Singleton<GameManager>.Instance.UI.UnlockPath = Enums.UnlockPath.PreviousScene;
                    Singleton<GameManager>.Instance.UI.Transition("Unlock");
                }
            });
    }

    /// <summary>
    /// Runs as the AddCoins callback, after the refresh has updated Coins. At 100 coins or more it
    /// opens the item unlock screen, which returns to the previous scene.
    /// </summary>
    public void CheckUnlock()
    {
        if (Coins >= 100)
        {
            Singleton<GameManager>.Instance.UI.UnlockType = Enums.UnlockType.Item;
            Singleton<GameManager>.Instance.UI.UnlockPath = Enums.UnlockPath.PreviousScene;
            Singleton<GameManager>.Instance.UI.Transition("Unlock");
        }
    }

    #endregion

    #region Grant Coins / Gems

    /// <summary>
    /// The grant reply is not checked; a refresh always follows, and callBack runs only if that
    /// refresh succeeds. The refresh's string parameter is ignored.
    /// </summary>
    public void AddCoins(int amount, Action callBack = null)
    {
        new LogEventRequest_Grant_Coins()
            .Set_Coins(amount)
            .Send(response =>
            {
                UpdateUserDetails(parameter =>
                {
                    if (callBack != null)
                        callBack();
                });
            });
    }

    /// <summary>
    /// callBack receives lastViewedItem after the refresh. With isPurchase, the AdsDisabled
    /// property is sent as a separate request in parallel, so AdsDisabled changes locally only on a
    /// refresh that runs after the server has stored it.
    /// </summary>
    public void AddGems(int amount, Action<string> callBack = null, string lastViewedItem = null,
        bool isPurchase = false)
    {
        new LogEventRequest_Grant_Gems()
            .Set_Gems(amount)
            .Send(response => { UpdateUserDetails(callBack, lastViewedItem); });

        if (isPurchase)
            new LogEventRequest_Properties()
                .Set_AdsDisabled("true")
                .Send(response => { return; });
    }

    #endregion

    #region Buying

    /// <summary>
    /// Buy a Virtual Good
    /// </summary>
    /// <param name="name">Name of Virtual Good</param>
    /// <param name="successCallBack">Returns Virtual Good name if successful</param>
    /// <param name="errorCallBack">Returns Error Message / "Insufficient Funds"</param>
    /// <param name="currencyType">1 for Gold, 2 for Gems</param>
    public void BuyVirtualGood(string name, Action<string> successCallBack, Action<string> errorCallBack, int currencyType = 1)
    {
        Debug.Log("BUYING VIRTUAL GOOD");

        // Buys one unit, with the hyphen-form short code turned back to underscores for the
        // server. On success, successCallBack receives the string "true" after the account refresh
        // completes; on failure, errorCallBack gets a fixed message and the server errors are
        // logged.
        new BuyVirtualGoodsRequest()
            .SetCurrencyType(currencyType)
            .SetQuantity(1)
            .SetShortCode(name.Replace("-", "_"))
            .Send(response =>
            {
                if (!response.HasErrors)
                    UpdateUserDetails(successCallBack, "true");
                else
                {
                    if (errorCallBack != null)
                        errorCallBack("Error buying virtual good.");
                    Debug.Log(response.Errors.JSON);
                }
            });
    }

    /// <summary>
    /// Returns Virtual Good name if successful
    /// </summary>
    /// <param name="name"></param>
    /// <param name="callBack"></param>
    public void InAppPurchase(string name, Action<string> callBack)
    {
        Debug.Log("Purchasing In-app item");
    }

    #endregion

    #region Leaderboard Handling

    /// <summary>
    /// Lists every leaderboard, then requests the entries for all their short codes in one call. On
    /// success, LeaderboardScores is rebuilt: each board whose value is a list contributes the
    /// scores of its entries that have "Score", parsed from text. An error at either step leaves
    /// the old dictionary in place.
    /// </summary>
    public void GetLeaderboardEntries()
    {
        new ListLeaderboardsRequest()
            .Send(leaderboardsResponse =>
            {
                if (leaderboardsResponse.HasErrors)
                {
                    Debug.Log("Error getting leaderboards: " + leaderboardsResponse.Errors.JSON);
                }
                else
                {
                    var leaderboards = new List<string>();

                    foreach (var leaderboard in leaderboardsResponse.Leaderboards)
                        leaderboards.Add(leaderboard.ShortCode);

                    new LeaderboardsEntriesRequest()
                        .SetLeaderboards(leaderboards)
                        .Send(response =>
                        {
                            if (response.HasErrors)
                            {
                                Debug.Log("Error getting leaderboard entries: " +
                                          response.Errors.JSON);
                            }
                            else
                            {
                                LeaderboardScores = new Dictionary<string, int>();

                                foreach (var board in response.BaseData.BaseData)
                                    if (board.Value.GetType() == typeof(List<object>))
                                    {
                                        foreach (Dictionary<string, object> boardEntry in
                                            (List<object>) board.Value)
                                        {
                                            if (boardEntry.ContainsKey("Score"))
                                            {
                                                LeaderboardScores.Add(board.Key,
                                                    int.Parse(boardEntry["Score"].ToString()));
                                            }
                                        }
                                    }
                            }
                        });
                }
            });
    }

    #endregion

    #region Send Game Scores

    /// <summary>
    /// A successful save refreshes the account, which also fetches leaderboard scores again; an
    /// error is only logged.
    /// </summary>
    public void SaveCareerScore(int score, int level)
    {
        new LogEventRequest_Career_Score()
            .Set_Level(level)
            .Set_Score(score)
            .Send(response =>
            {
                if (response.HasErrors)
                    Debug.Log("Error sending Career score: " + response.Errors.JSON);
                else
                    UpdateUserDetails();
            });
    }

    /// <summary>
    /// The score goes out with Country so it can reach the country board. Whatever the reply, the
    /// global leaderboard is then fetched for the current level's Difficulty, not for the
    /// difficulty string passed here, and its result goes to callBack.
    /// </summary>
    public void SaveEndlessScore(int score, string difficulty,
        Action<List<LeaderboardEntry>, LeaderboardEntry> callBack)
    {
        new LogEventRequest_Endless_Score()
            .Set_Difficulty(difficulty)
            .Set_Score(score)
            .Set_Country(Country)
            .Send(response =>
            {
                if (response.HasErrors)
                    Debug.Log("Error sending Endless score: " + response.Errors.JSON);
                else
                    UpdateUserDetails();

                GetLeaderboard(Singleton<GameManager>.Instance.Level.Difficulty, Enums.LeaderboardType.Global,
                    callBack);
            });
    }

    #endregion

    #region Get Leaderboards

    /// <summary>
    /// A demo build or an offline device gets a single placeholder entry: the current DisplayName
    /// at rank 1 with the stats score, marked IsMe. Local boards use
    /// "EndlessLocal.Country.&lt;Country&gt;.Difficulty.&lt;difficulty&gt;", and Global and Social
    /// use "Endless.Difficulty.&lt;difficulty&gt;", with the difficulty written as its enum name.
    /// Social differs only through SetSocial(true).
    /// </summary>
    public void GetLeaderboard(Enums.Difficulty difficulty, Enums.LeaderboardType type,
        Action<List<LeaderboardEntry>, LeaderboardEntry> callBack)
    {
        if (GameSettings.BuildType == Enums.BuildType.Demo || !InternetConnection)
        {
            var entry = new LeaderboardEntry(DisplayName, 1, Singleton<GameManager>.Instance.Stats.Score)
            {
                IsMe = true
            };

            if (callBack != null)
                callBack(new List<LeaderboardEntry> {entry}, entry);

            return;
        }

        string leaderboard;

        if (type == Enums.LeaderboardType.Local)
            leaderboard = "EndlessLocal.Country." + Country + "." + "Difficulty." + difficulty;
        else
            leaderboard = "Endless." + "Difficulty." + difficulty;

        new AroundMeLeaderboardRequest()
            .SetSocial(type == Enums.LeaderboardType.Social)
            .SetDontErrorOnNotSocial(true)
            .SetLeaderboardShortCode(leaderboard)
            .SetIncludeFirst(1)
            .SetEntryCount(3)
            .Send(response =>
            {
                if (response.HasErrors)
                {
                    // "NOTSOCIAL" shows its own dialog. "NO_ENTRY" falls back to the board's top
                    // entries, none of which are marked IsMe. Any other error shows a generic
                    // dialog, and callBack is not invoked in either dialog case.
                    if (response.Errors.GetString("currentUser") == "NOTSOCIAL")
                        Singleton<GameManager>.Instance.UI.ShowDialog(ScriptLocalization.Game.Dialog_ErrorNotSocial);
                    else if (response.Errors.GetString("leaderboardShortCode") == "NO_ENTRY")
                    {
                        new LeaderboardDataRequest()
                            .SetLeaderboardShortCode(leaderboard)
                            .SetEntryCount(10)
                            .SetOffset(1)
                            .SetIncludeFirst(1)
                            .SetDontErrorOnNotSocial(true)
                            .Send(topResponse =>
                            {
                                var topEntries = new List<LeaderboardEntry>();

                                foreach (var topData in topResponse.Data)
                                {
                                    var topEntry = new LeaderboardEntry(topData.UserName,
                                        (int) topData.Rank, int.Parse(topData.JSONData["Score"].ToString()));

                                    if (topData.ExternalIds.ContainsKey("FB"))
                                        topEntry.FacebookID = topData.ExternalIds.GetString("FB");

                                    topEntries.Add(topEntry);
                                }

                                // With no first entry, callBack gets the top list and null as its
                                // second argument.
                                LeaderboardData firstData = topResponse.First.FirstOrDefault();
                                if (firstData == null)
                                {
                                    if (callBack != null)
                                        callBack(topEntries, null);
                                    return;
                                }

                                var entry = new LeaderboardEntry(firstData.UserName,
                                    (int) firstData.Rank,
                                    int.Parse(firstData.JSONData["Score"].ToString()));

                                if (firstData.ExternalIds.ContainsKey("FB"))
                                    entry.FacebookID = firstData.ExternalIds.GetString("FB");

                                if (callBack != null)
                                    callBack(topEntries, entry);
                            });
                    }
                    else
                        Singleton<GameManager>.Instance.UI.ShowDialog(ScriptLocalization.Game.Dialog_ErrorGettingLeaderboard);
                    return;
                }

                var leaderBoardEntries = new List<LeaderboardEntry>();

                foreach (var leaderboardData in response.Data)
                {
                    var newEntry = new LeaderboardEntry(leaderboardData.UserName,
                        (int) leaderboardData.Rank,
                        int.Parse(leaderboardData.JSONData["Score"].ToString()));

                    // Entries are matched to the player by GameSparks user ID, so IsMe stays false
                    // while ID is unset, as in a demo session.
                    if (leaderboardData.UserId == ID)
                        newEntry.IsMe = true;

                    if (leaderboardData.ExternalIds.ContainsKey("FB"))
                        newEntry.FacebookID = leaderboardData.ExternalIds.GetString("FB");

                    leaderBoardEntries.Add(newEntry);
                }

                // The second callback argument is built from response.First, flagged IsMe only
                // when its user ID equals ID.
                AroundMeLeaderboardResponse._LeaderboardData first = response.First.FirstOrDefault();
                var myEntry = new LeaderboardEntry(first.UserName,
                    (int) first.Rank, int.Parse(first.JSONData["Score"].ToString()));

                if (first.UserId == ID)
                    myEntry.IsMe = true;

                if (first.ExternalIds.ContainsKey("FB"))
                    myEntry.FacebookID = first.ExternalIds.GetString("FB");

                if (callBack != null)
                    callBack(leaderBoardEntries, myEntry);
            });
    }

    #endregion

    #region Other Stats

    /// <summary>
    /// Fire-and-forget: the reply is ignored and no refresh follows.
    /// </summary>
    public void SaveCornerStats(int corners, int perfectCorners)
    {
        new LogEventRequest_Stats()
            .Set_Corners(corners)
            .Set_PerfectCorners(perfectCorners)
            .Send(response => { });
    }

    #endregion

    #region Achievement Handlng

    /// <summary>
    /// Maps the GameSparks short code to a Play Games achievement ID through AchievementHelper,
    /// then refreshes, so the Achievements list holds it and UnlockAchievement stops sending it.
    /// </summary>
    private void AchievementEarnedHandler(AchievementEarnedMessage message)
    {
        Debug.Log("Gamesparks Achievement Earned Handler > " + message.AchievementName + " / " +
                  message.AchievementShortCode);

        PlayGamesPlatform.Instance.UnlockAchievement(
            AchievementHelper.GetAchievementID(message.AchievementShortCode),
            null);
        UpdateUserDetails();
    }

    /// <summary>
    /// Skips IDs already in Achievements. The list is not updated here, only by a later refresh, so
    /// repeated calls before then send the award event again.
    /// </summary>
    public void UnlockAchievement(string achievementID)
    {
        if (Achievements.Contains(achievementID))
            return;

        Debug.Log("Unlocking Achievement : " + achievementID);

        new LogEventRequest_Award_Achievement()
            .Set_Achievement(achievementID)
            .Send(response => { Debug.Log("Gamesparks Achievement Response : " + response.JSONString); });
    }

    #endregion

    #region Variable buttons

    /// <summary>
    /// Returns Ad while a rewarded video is available, and None otherwise.
    /// </summary>
    public Enums.VariableButton GetVariableButton()
    {
        if (Singleton<GameManager>.Instance.Ads.IsRewardedVideoAvailable())
            return Enums.VariableButton.Ad;

        return Enums.VariableButton.None;
    }

    #endregion
}
