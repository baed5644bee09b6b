/*
 * Builds a challenge event request with short code Challenge_Turn_Score; Set_Score stores the
 * score attribute and returns the request for chaining.
 */
namespace GameSparks.Api.Requests
{
	public class LogChallengeEventRequest_Challenge_Turn_Score : LogChallengeEventRequest
	{
		public LogChallengeEventRequest_Challenge_Turn_Score () : base("Challenge_Turn_Score")
		{
		}
		
		public LogChallengeEventRequest_Challenge_Turn_Score Set_Score (long value)
		{
			setEventAttribute ("Score", value);
			return this;
		}
	}
}
