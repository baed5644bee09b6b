// Stand-in for GameSparks.Api.Responses.ListLeaderboardsResponse (GameSparks SDK): the leaderboards.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class ListLeaderboardsResponse : GSTypedResponse
    {
        public ListLeaderboardsResponse(GSData data) : base(data)
        {
        }

        public GSEnumerable<_Leaderboard> Leaderboards =>
            new GSEnumerable<_Leaderboard>(response.GetObjectList("leaderboards"), data => new _Leaderboard(data));

        /// <summary>
        /// Reads only ShortCode; the SDK's also gives Name and Description.
        /// </summary>
        public class _Leaderboard : GSTypedResponse
        {
            public _Leaderboard(GSData data) : base(data)
            {
            }

            public string ShortCode => response.GetString("shortCode");
        }
    }
}
