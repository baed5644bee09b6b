// Stand-in for GameSparks.Api.Requests.LeaderboardsEntriesRequest (GameSparks SDK): the player's entry per board, a
// list under each short code of the response.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LeaderboardsEntriesRequest : GSTypedRequest<LeaderboardsEntriesRequest, GSTypedResponse>
    {
        public LeaderboardsEntriesRequest()
            : base("LeaderboardsEntriesRequest", data => new GSTypedResponse(data))
        {
        }

        public LeaderboardsEntriesRequest SetLeaderboards(List<string> leaderboards) =>
            Set("leaderboards", leaderboards);
    }
}
