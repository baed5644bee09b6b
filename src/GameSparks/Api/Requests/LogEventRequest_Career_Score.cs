/*
 * Builds a Career_Score event request carrying a level and a score; each setter stores one
 * attribute and returns the request for chaining.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Career_Score : LogEventRequest
	{
		public LogEventRequest_Career_Score () : base("Career_Score")
		{
		}
		
		public LogEventRequest_Career_Score Set_Level (long value)
		{
			setEventAttribute ("Level", value);
			return this;
		}
		
		public LogEventRequest_Career_Score Set_Score (long value)
		{
			setEventAttribute ("Score", value);
			return this;
		}
	}
}
