// Stand-in for GameSparks.Api.Requests.ChangeUserDetailsRequest (GameSparks SDK): changes the display name.
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Answers a plain GSTypedResponse, not the SDK's ChangeUserDetailsResponse.
    /// </summary>
    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, GSTypedResponse>
    {
        public ChangeUserDetailsRequest()
            : base("ChangeUserDetailsRequest", data => new GSTypedResponse(data))
        {
        }

        public ChangeUserDetailsRequest SetDisplayName(string displayName) => Set("displayName", displayName);
    }
}
