// Stand-in for GooglePlayGames.PlayGamesLocalUser (Google Play Games plugin): the signed-in player.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public string userName { get; private set; } = string.Empty;

        internal void SignIn(string name)
        {
            authenticated = true;
            userName = name;
        }

        internal void SignOut()
        {
            authenticated = false;
            userName = string.Empty;
        }
    }
}
