/*
 * Builds a Grant_Gems event request; Set_Gems stores the gem count and returns the request.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Grant_Gems : LogEventRequest
	{
		public LogEventRequest_Grant_Gems () : base("Grant_Gems")
		{
		}
		
		public LogEventRequest_Grant_Gems Set_Gems (long value)
		{
			setEventAttribute ("Gems", value);
			return this;
		}
	}
}
