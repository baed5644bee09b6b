/*
 * Builds a Challenge_Set_Data event request from a challenge id, a GSData payload and a score,
 * each stored as one attribute by a setter that returns the request so the calls chain.
 */
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Challenge_Set_Data : LogEventRequest
	{
		public LogEventRequest_Challenge_Set_Data () : base("Challenge_Set_Data")
		{
		}
		
		public LogEventRequest_Challenge_Set_Data Set_ChallengeId (string value)
		{
			setEventAttribute ("ChallengeId", value);
			return this;
		}
		
		public LogEventRequest_Challenge_Set_Data Set_ChallengeData (GSData value)
		{
			setEventAttribute ("ChallengeData", value);
			return this;
		}
		
		public LogEventRequest_Challenge_Set_Data Set_Score (long value)
		{
			setEventAttribute ("Score", value);
			return this;
		}
	}
}
