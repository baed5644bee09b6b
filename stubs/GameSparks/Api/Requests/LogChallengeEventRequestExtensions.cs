// Stand-in for LogChallengeEventRequest.SetChallengeInstanceId (GameSparks SDK), as an extension so that it returns
// the event class it is called on and the chain goes on to that class's Set_* members.
namespace GameSparks.Api.Requests
{
    public static class LogChallengeEventRequestExtensions
    {
        public static T SetChallengeInstanceId<T>(this T request, string challengeInstanceId)
            where T : LogChallengeEventRequest
        {
            request.SetChallenge(challengeInstanceId);
            return request;
        }
    }
}
