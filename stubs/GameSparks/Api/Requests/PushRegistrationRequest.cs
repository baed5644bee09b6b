// Stand-in for GameSparks.Api.Requests.PushRegistrationRequest (GameSparks SDK): registers a push id.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class PushRegistrationRequest : GSTypedRequest<PushRegistrationRequest, PushRegistrationResponse>
    {
        public PushRegistrationRequest() : base("PushRegistrationRequest", data => new PushRegistrationResponse(data))
        {
        }

        public PushRegistrationRequest SetPushId(string pushId) => Set("pushId", pushId);

        public PushRegistrationRequest SetDeviceOS(string deviceOS) => Set("deviceOS", deviceOS);
    }
}
