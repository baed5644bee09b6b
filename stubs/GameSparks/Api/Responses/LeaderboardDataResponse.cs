// Stand-in for GameSparks.Api.Responses.LeaderboardDataResponse (GameSparks SDK): a page of a leaderboard and its top.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data)
        {
        }

        /// <summary>
        /// This stub reads only Data and First; the SDK's response also exposes
        /// LeaderboardShortCode.
        /// </summary>
        public GSEnumerable<_LeaderboardData> Data =>
            new GSEnumerable<_LeaderboardData>(response.GetObjectList("data"), data => new _LeaderboardData(data));

        public GSEnumerable<_LeaderboardData> First =>
            new GSEnumerable<_LeaderboardData>(response.GetObjectList("first"), data => new _LeaderboardData(data));

        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data)
            {
            }

            public string UserId => response.GetString("userId");

            public string UserName => response.GetString("userName");

            public long? Rank => response.GetLong("rank");

            public GSData ExternalIds => response.GetGSData("externalIds");

            /// <summary>The whole entry, score fields included ("Score").</summary>
            public IDictionary<string, object> JSONData => response.BaseData;
        }
    }
}
