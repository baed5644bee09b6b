// Stand-in for Firebase.Messaging.FirebaseMessaging (Firebase SDK): each new TokenReceived handler is
// handed this install's registration token (it never changes here, so no later event is raised).
using System;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        private static readonly string _token = Guid.NewGuid().ToString("N");

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                value(null, new TokenReceivedEventArgs(_token));
            }
            remove
            {
            }
        }
    }
}
