// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration (Google Play Games plugin).
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool IsRequestingAuthCode { get; private set; }

        public class Builder
        {
            private readonly PlayGamesClientConfiguration _config = new PlayGamesClientConfiguration();

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                _config.IsRequestingAuthCode = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return _config;
            }
        }
    }
}
