// Stand-in for GameSparks.Api.Requests.GooglePlayConnectRequest (GameSparks SDK): logs in with a Google Play code.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class GooglePlayConnectRequest : GSTypedRequest<GooglePlayConnectRequest, AuthenticationResponse>
    {
        public GooglePlayConnectRequest() : base("GooglePlayConnectRequest", data => new AuthenticationResponse(data))
        {
        }

        public GooglePlayConnectRequest SetSwitchIfPossible(bool switchIfPossible) =>
            Set("switchIfPossible", switchIfPossible);

        public GooglePlayConnectRequest SetErrorOnSwitch(bool errorOnSwitch) => Set("errorOnSwitch", errorOnSwitch);

        public GooglePlayConnectRequest SetCode(string code) => Set("code", code);

        public GooglePlayConnectRequest SetRedirectUri(string redirectUri) => Set("redirectUri", redirectUri);

        public GooglePlayConnectRequest SetDisplayName(string displayName) => Set("displayName", displayName);
    }
}
