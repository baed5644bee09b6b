// Stand-in for GameSparks.Api.Responses.LogEventResponse (GameSparks SDK): the answer to a cloud code event.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data)
        {
        }
    }
}
