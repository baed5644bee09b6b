// Stand-in for GameSparks.Api.Responses.CreateChallengeResponse (GameSparks SDK): the new challenge's id.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class CreateChallengeResponse : GSTypedResponse
    {
        public CreateChallengeResponse(GSData data) : base(data)
        {
        }

        public string ChallengeInstanceId => response.GetString("challengeInstanceId");
    }
}
