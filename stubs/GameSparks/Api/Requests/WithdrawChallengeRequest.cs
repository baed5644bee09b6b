// Stand-in for GameSparks.Api.Requests.WithdrawChallengeRequest (GameSparks SDK): withdraws an issued challenge.
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Answers a plain GSTypedResponse, not the SDK's WithdrawChallengeResponse.
    /// </summary>
    public class WithdrawChallengeRequest : GSTypedRequest<WithdrawChallengeRequest, GSTypedResponse>
    {
        public WithdrawChallengeRequest()
            : base("WithdrawChallengeRequest", data => new GSTypedResponse(data))
        {
        }

        public WithdrawChallengeRequest SetChallengeInstanceId(string challengeInstanceId) =>
            Set("challengeInstanceId", challengeInstanceId);
    }
}
