// Stand-in for GameSparks.Api.Requests.ListGameFriendsRequest (GameSparks SDK): lists the player's friends.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class ListGameFriendsRequest : GSTypedRequest<ListGameFriendsRequest, ListGameFriendsResponse>
    {
        public ListGameFriendsRequest() : base("ListGameFriendsRequest", data => new ListGameFriendsResponse(data))
        {
        }
    }
}
