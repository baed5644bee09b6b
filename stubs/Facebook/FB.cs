// Stand-in for Facebook.Unity.FB (Facebook SDK): init, sign-in and feed share that succeed plainly.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public static class FB
    {
        // Host-side: when true, the player dismisses the next login or share dialog (Cancelled, no token).
        public static bool UserCancels;

        // Host-side: the link of the last feed share.
        public static Uri SharedLink;

        // Host-side settable: a test that plays a new start sets it back to false.
        public static bool IsInitialized { get; set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<LoginResult> callback)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<LoginResult> callback)
        {
            LogIn(callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<ShareResult> callback = null)
        {
            SharedLink = link;
            ShareResult result = new ShareResult();
            result.Cancelled = UserCancels;
            if (callback != null)
            {
                callback(result);
            }
        }

        private static void LogIn(FacebookDelegate<LoginResult> callback)
        {
            LoginResult result = new LoginResult();
            result.Cancelled = UserCancels;
            if (!UserCancels)
            {
                AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"));
            }
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
