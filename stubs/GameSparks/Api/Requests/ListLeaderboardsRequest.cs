// Stand-in for GameSparks.Api.Requests.ListLeaderboardsRequest (GameSparks SDK): lists the leaderboards.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class ListLeaderboardsRequest : GSTypedRequest<ListLeaderboardsRequest, ListLeaderboardsResponse>
    {
        public ListLeaderboardsRequest() : base("ListLeaderboardsRequest", data => new ListLeaderboardsResponse(data))
        {
        }
    }
}
