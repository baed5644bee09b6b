// Stand-in for GameSparks.Api.Requests.DeviceAuthenticationRequest (GameSparks SDK): logs in this device.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest()
            : base("DeviceAuthenticationRequest", data => new AuthenticationResponse(data))
        {
        }
    }
}
