/*
 * Builds an Award_Achievement event request; Set_Achievement stores the achievement attribute and
 * returns the request so calls chain.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Award_Achievement : LogEventRequest
	{
		public LogEventRequest_Award_Achievement () : base("Award_Achievement")
		{
		}
		
		public LogEventRequest_Award_Achievement Set_Achievement (string value)
		{
			setEventAttribute ("Achievement", value);
			return this;
		}
	}
}
