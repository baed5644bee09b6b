/*
 * Builds a Grant_Coins event request; Set_Coins stores the coin count and returns the request.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Grant_Coins : LogEventRequest
	{
		public LogEventRequest_Grant_Coins () : base("Grant_Coins")
		{
		}
		
		public LogEventRequest_Grant_Coins Set_Coins (long value)
		{
			setEventAttribute ("Coins", value);
			return this;
		}
	}
}
