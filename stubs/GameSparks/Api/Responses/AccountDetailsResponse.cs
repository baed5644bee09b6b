// Stand-in for GameSparks.Api.Responses.AccountDetailsResponse (GameSparks SDK): the player's account.
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AccountDetailsResponse : GSTypedResponse
    {
        public AccountDetailsResponse(GSData data) : base(data)
        {
        }

        public string UserId => response.GetString("userId");

        public string DisplayName => response.GetString("displayName");

        /// <summary>
        /// Only currency1 and currency2 are read here; the SDK's response also has Currency3 to
        /// Currency6.
        /// </summary>
        public long? Currency1 => response.GetLong("currency1");

        public long? Currency2 => response.GetLong("currency2");

        public _Location Location => new _Location(response.GetGSData("location"));

        public List<string> Achievements => response.GetStringList("achievements");

        /// <summary>Owned goods: short code to count.</summary>
        public GSData VirtualGoods => response.GetGSData("virtualGoods");

        public GSData ExternalIds => response.GetGSData("externalIds");

        public class _Location : GSTypedResponse
        {
            public _Location(GSData data) : base(data)
            {
            }

            public string Country => response.GetString("country");
        }
    }
}
