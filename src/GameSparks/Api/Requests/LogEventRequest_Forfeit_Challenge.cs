/*
 * Builds a Forfeit_Challenge event request naming the challenge by id; the setter returns the
 * request for chaining.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Forfeit_Challenge : LogEventRequest
	{
		public LogEventRequest_Forfeit_Challenge () : base("Forfeit_Challenge")
		{
		}
		
		public LogEventRequest_Forfeit_Challenge Set_ChallengeId (string value)
		{
			setEventAttribute ("ChallengeId", value);
			return this;
		}
	}
}
