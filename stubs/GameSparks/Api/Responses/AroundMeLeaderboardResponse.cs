// Stand-in for GameSparks.Api.Responses.AroundMeLeaderboardResponse (GameSparks SDK): the entries around the player.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AroundMeLeaderboardResponse : LeaderboardDataResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data)
        {
        }
    }
}
