// Stand-in for GameSparks.Api.Requests.BuyVirtualGoodsRequest (GameSparks SDK): buys a good with one currency.
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Answers a plain GSTypedResponse; the SDK's typed response reads BoughtItems.
    /// </summary>
    public class BuyVirtualGoodsRequest : GSTypedRequest<BuyVirtualGoodsRequest, GSTypedResponse>
    {
        public BuyVirtualGoodsRequest() : base("BuyVirtualGoodsRequest", data => new GSTypedResponse(data))
        {
        }

        public BuyVirtualGoodsRequest SetCurrencyType(long currencyType) => Set("currencyType", currencyType);

        public BuyVirtualGoodsRequest SetQuantity(long quantity) => Set("quantity", quantity);

        public BuyVirtualGoodsRequest SetShortCode(string shortCode) => Set("shortCode", shortCode);
    }
}
