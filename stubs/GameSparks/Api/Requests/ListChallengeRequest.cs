// Stand-in for GameSparks.Api.Requests.ListChallengeRequest (GameSparks SDK): lists challenges in the given states.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class ListChallengeRequest : GSTypedRequest<ListChallengeRequest, ListChallengeResponse>
    {
        public ListChallengeRequest() : base("ListChallengeRequest", data => new ListChallengeResponse(data))
        {
        }

        public ListChallengeRequest SetStates(List<string> states) => Set("states", states);
    }
}
