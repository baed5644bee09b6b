// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration (Google Play Games plugin).
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            private readonly PlayGamesClientConfiguration _config = new PlayGamesClientConfiguration();

            /// <summary>
            /// forceRefresh is ignored here; the plugin's builder keeps it.
            /// </summary>
            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return _config;
            }
        }
    }
}
