// Stand-in for GameSparks.Api.Requests.AroundMeLeaderboardRequest (GameSparks SDK): entries around the player.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardRequest, AroundMeLeaderboardResponse>
    {
        public AroundMeLeaderboardRequest()
            : base("AroundMeLeaderboardRequest", data => new AroundMeLeaderboardResponse(data))
        {
        }

        public AroundMeLeaderboardRequest SetSocial(bool social) => Set("social", social);

        public AroundMeLeaderboardRequest SetDontErrorOnNotSocial(bool dontErrorOnNotSocial) =>
            Set("dontErrorOnNotSocial", dontErrorOnNotSocial);

        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string leaderboardShortCode) =>
            Set("leaderboardShortCode", leaderboardShortCode);

        public AroundMeLeaderboardRequest SetIncludeFirst(long includeFirst) => Set("includeFirst", includeFirst);

        public AroundMeLeaderboardRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);
    }
}
