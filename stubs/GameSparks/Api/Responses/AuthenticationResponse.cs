// Stand-in for GameSparks.Api.Responses.AuthenticationResponse (GameSparks SDK): the answer to a log in.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data)
        {
        }

        public bool? NewPlayer => response.GetBoolean("newPlayer");
    }
}
