// Stand-in for Facebook.Unity.AccessToken (Facebook SDK): the signed-in player's token.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; private set; }
    }
}
