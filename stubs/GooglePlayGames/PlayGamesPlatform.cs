// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): sign-in succeeds as this
// machine's user; unlocked achievements are kept for the account.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // Host-side: the achievement ids unlocked on the account (kept across sign-ins; tests may Clear it).
        public static readonly List<string> UnlockedAchievements = new List<string>();

        private static PlayGamesPlatform _instance;
        private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();
        private string _serverAuthCode;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored here, unlike the plugin, which sets up its client from
            // it.
            _instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool, string> callback, bool silent)
        {
            _localUser.SignIn(Environment.UserName);
            // Each sign-in makes a new random code here; the plugin gets its code from Google's
            // servers.
            _serverAuthCode = Guid.NewGuid().ToString("N");
            if (callback != null)
            {
                callback(true, string.Empty);
            }
        }

        public bool IsAuthenticated()
        {
            return _localUser.authenticated;
        }

        public string GetServerAuthCode()
        {
            return IsAuthenticated() ? _serverAuthCode : null;
        }

        public void SignOut()
        {
            _localUser.SignOut();
            _serverAuthCode = null;
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback)
        {
            bool unlocked = IsAuthenticated() && !string.IsNullOrEmpty(achievementID);
            if (unlocked && !UnlockedAchievements.Contains(achievementID))
            {
                UnlockedAchievements.Add(achievementID);
            }
            if (callback != null)
            {
                callback(unlocked);
            }
        }
    }
}
