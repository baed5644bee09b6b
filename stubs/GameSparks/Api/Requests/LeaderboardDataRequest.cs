// Stand-in for GameSparks.Api.Requests.LeaderboardDataRequest (GameSparks SDK): reads a page of a leaderboard.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base("LeaderboardDataRequest", data => new LeaderboardDataResponse(data))
        {
        }

        public LeaderboardDataRequest SetLeaderboardShortCode(string leaderboardShortCode) =>
            Set("leaderboardShortCode", leaderboardShortCode);

        public LeaderboardDataRequest SetEntryCount(long entryCount) => Set("entryCount", entryCount);

        public LeaderboardDataRequest SetOffset(long offset) => Set("offset", offset);

        public LeaderboardDataRequest SetIncludeFirst(long includeFirst) => Set("includeFirst", includeFirst);

        public LeaderboardDataRequest SetDontErrorOnNotSocial(bool dontErrorOnNotSocial) =>
            Set("dontErrorOnNotSocial", dontErrorOnNotSocial);
    }
}
