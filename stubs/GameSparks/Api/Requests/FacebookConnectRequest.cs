// Stand-in for GameSparks.Api.Requests.FacebookConnectRequest (GameSparks SDK): logs in with a Facebook token.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest() : base("FacebookConnectRequest", data => new AuthenticationResponse(data))
        {
        }

        public FacebookConnectRequest SetAccessToken(string accessToken) => Set("accessToken", accessToken);

        public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible) =>
            Set("switchIfPossible", switchIfPossible);

        public FacebookConnectRequest SetErrorOnSwitch(bool errorOnSwitch) => Set("errorOnSwitch", errorOnSwitch);
    }
}
