// Stand-in for GameSparks.Api.Responses.ListChallengeResponse (GameSparks SDK): challenge instances; ScriptData
// carries the account's script data.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class ListChallengeResponse : GSTypedResponse
    {
        public ListChallengeResponse(GSData data) : base(data)
        {
        }

        public GSEnumerable<_Challenge> ChallengeInstances =>
            new GSEnumerable<_Challenge>(response.GetObjectList("challengeInstances"), data => new _Challenge(data));

        /// <summary>
        /// Only six fields are read here; the SDK's _Challenge also reads ShortCode, ScriptData,
        /// Accepted, Declined and more.
        /// </summary>
        public class _Challenge : GSTypedResponse
        {
            public _Challenge(GSData data) : base(data)
            {
            }

            public string ChallengeId => response.GetString("challengeId");

            public string State => response.GetString("state");

            public string NextPlayer => response.GetString("nextPlayer");

            public DateTime? EndDate => response.GetDate("endDate");

            public _PlayerDetail Challenger =>
                response.GetGSData("challenger") == null ? null : new _PlayerDetail(response.GetGSData("challenger"));

            public GSEnumerable<_PlayerDetail> Challenged =>
                new GSEnumerable<_PlayerDetail>(response.GetObjectList("challenged"), data => new _PlayerDetail(data));
        }

        public class _PlayerDetail : GSTypedResponse
        {
            public _PlayerDetail(GSData data) : base(data)
            {
            }

            public string Id => response.GetString("id");

            public string Name => response.GetString("name");
        }
    }
}
