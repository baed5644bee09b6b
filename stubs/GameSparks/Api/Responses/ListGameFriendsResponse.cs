// Stand-in for GameSparks.Api.Responses.ListGameFriendsResponse (GameSparks SDK): the player's friends.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class ListGameFriendsResponse : GSTypedResponse
    {
        public ListGameFriendsResponse(GSData data) : base(data)
        {
        }

        public GSEnumerable<_Player> Friends =>
            new GSEnumerable<_Player>(response.GetObjectList("friends"), data => new _Player(data));

        /// <summary>
        /// The SDK's _Player also reads Online and ScriptData; this stub omits them.
        /// </summary>
        public class _Player : GSTypedResponse
        {
            public _Player(GSData data) : base(data)
            {
            }

            public string Id => response.GetString("id");

            public string DisplayName => response.GetString("displayName");

            public GSData ExternalIds => response.GetGSData("externalIds");
        }
    }
}
