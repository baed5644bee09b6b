/*
 * An event request with short code Delete_Account and no attributes.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Delete_Account : LogEventRequest
	{
		public LogEventRequest_Delete_Account () : base("Delete_Account")
		{
		}
	}
}
