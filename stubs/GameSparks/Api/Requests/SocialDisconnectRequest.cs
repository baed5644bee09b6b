// Stand-in for GameSparks.Api.Requests.SocialDisconnectRequest (GameSparks SDK): unlinks an external id.
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Answers a plain GSTypedResponse, not the SDK's SocialDisconnectResponse.
    /// </summary>
    public class SocialDisconnectRequest : GSTypedRequest<SocialDisconnectRequest, GSTypedResponse>
    {
        public SocialDisconnectRequest() : base("SocialDisconnectRequest", data => new GSTypedResponse(data))
        {
        }

        public SocialDisconnectRequest SetSystemId(string systemId) => Set("systemId", systemId);
    }
}
