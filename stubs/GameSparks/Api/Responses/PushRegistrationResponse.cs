// Stand-in for GameSparks.Api.Responses.PushRegistrationResponse (GameSparks SDK): the answer to a push registration.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class PushRegistrationResponse : GSTypedResponse
    {
        public PushRegistrationResponse(GSData data) : base(data)
        {
        }
    }
}
