// Stand-in for GameSparks.Api.Responses.ListVirtualGoodsResponse (GameSparks SDK): the goods catalogue.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class ListVirtualGoodsResponse : GSTypedResponse
    {
        public ListVirtualGoodsResponse(GSData data) : base(data)
        {
        }

        public GSEnumerable<_VirtualGood> VirtualGoods =>
            new GSEnumerable<_VirtualGood>(response.GetObjectList("virtualGoods"), data => new _VirtualGood(data));

        /// <summary>
        /// Only two costs are read; the SDK's _VirtualGood has Currency1Cost to Currency6Cost and
        /// Description.
        /// </summary>
        public class _VirtualGood : GSTypedResponse
        {
            public _VirtualGood(GSData data) : base(data)
            {
            }

            public string ShortCode => response.GetString("shortCode");

            public string Name => response.GetString("name");

            public string Tags => response.GetString("tags");

            public long? Currency2Cost => response.GetLong("currency2Cost");

            public long? Currency6Cost => response.GetLong("currency6Cost");
        }
    }
}
