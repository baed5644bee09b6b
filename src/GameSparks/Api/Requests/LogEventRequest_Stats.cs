/*
 * Builds a Stats event request with corner and perfect-corner counts; each setter stores one
 * attribute and returns the request for chaining.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Stats : LogEventRequest
	{
		public LogEventRequest_Stats () : base("Stats")
		{
		}
		
		public LogEventRequest_Stats Set_Corners (long value)
		{
			setEventAttribute ("Corners", value);
			return this;
		}
		
		public LogEventRequest_Stats Set_PerfectCorners (long value)
		{
			setEventAttribute ("PerfectCorners", value);
			return this;
		}
	}
}
