// Stand-in for GameSparks.Api.Requests.LogEventRequest (GameSparks SDK): the game's cloud code event.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest(string eventKey) : base("LogEventRequest", data => new LogEventResponse(data))
        {
            Set("eventKey", eventKey);
        }

        /// <summary>Sets an attribute of the event: a string, a number or a GSData.</summary>
        protected void setEventAttribute(string name, object value)
        {
            Set(name, value);
        }
    }
}
