/*
 * Builds an Endless_Score event request with difficulty, score and country attributes; each setter
 * stores its value under a fixed key and returns the request for chaining.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Endless_Score : LogEventRequest
	{
		public LogEventRequest_Endless_Score () : base("Endless_Score")
		{
		}
		
		public LogEventRequest_Endless_Score Set_Difficulty (string value)
		{
			setEventAttribute ("Difficulty", value);
			return this;
		}
		
		public LogEventRequest_Endless_Score Set_Score (long value)
		{
			setEventAttribute ("Score", value);
			return this;
		}
		
		public LogEventRequest_Endless_Score Set_Country (string value)
		{
			setEventAttribute ("Country", value);
			return this;
		}
	}
}
