// Stand-in for GameSparks.Api.Requests.AccountDetailsRequest (GameSparks SDK): reads the player's account.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base("AccountDetailsRequest", data => new AccountDetailsResponse(data))
        {
        }
    }
}
