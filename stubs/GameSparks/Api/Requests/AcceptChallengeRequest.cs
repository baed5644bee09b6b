// Stand-in for GameSparks.Api.Requests.AcceptChallengeRequest (GameSparks SDK): accepts an issued challenge.
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Answers a plain GSTypedResponse, not the SDK's AcceptChallengeResponse.
    /// </summary>
    public class AcceptChallengeRequest : GSTypedRequest<AcceptChallengeRequest, GSTypedResponse>
    {
        public AcceptChallengeRequest() : base("AcceptChallengeRequest", data => new GSTypedResponse(data))
        {
        }

        public AcceptChallengeRequest SetChallengeInstanceId(string challengeInstanceId) =>
            Set("challengeInstanceId", challengeInstanceId);
    }
}
