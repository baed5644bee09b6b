// Stand-in for GameSparks.Api.Requests.ListVirtualGoodsRequest (GameSparks SDK): lists the goods catalogue.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsRequest, ListVirtualGoodsResponse>
    {
        public ListVirtualGoodsRequest() : base("ListVirtualGoodsRequest", data => new ListVirtualGoodsResponse(data))
        {
        }
    }
}
