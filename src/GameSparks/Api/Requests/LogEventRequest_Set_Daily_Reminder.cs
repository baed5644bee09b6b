/*
 * An event request with short code Set_Daily_Reminder and no attributes.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Set_Daily_Reminder : LogEventRequest
	{
		public LogEventRequest_Set_Daily_Reminder () : base("Set_Daily_Reminder")
		{
		}
	}
}
