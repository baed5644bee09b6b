// Stand-in for GameSparks.Api.Requests.LogChallengeEventRequest (GameSparks SDK): the game's cloud code event on a
// challenge; the back end records it.
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogChallengeEventRequest : GSTypedRequest<LogChallengeEventRequest, GSTypedResponse>
    {
        public LogChallengeEventRequest(string eventKey)
            : base("LogChallengeEventRequest", data => new GSTypedResponse(data))
        {
            Set("eventKey", eventKey);
        }

        /// <summary>Sets an attribute of the event: a string, a number or a GSData.</summary>
        protected void setEventAttribute(string name, object value)
        {
            Set(name, value);
        }

        internal void SetChallenge(string challengeInstanceId)
        {
            Set("challengeInstanceId", challengeInstanceId);
        }
    }
}
