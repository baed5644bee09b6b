/*
 * Builds a Properties event request that carries player properties as attributes: challenge ids to
 * add or remove, a display-name flag, level and reward numbers, daily progress and collection, and
 * the ads flag. Each setter stores one attribute under the key matching its name and returns the
 * request, so a caller can set any subset of them in one chained expression.
 */
namespace GameSparks.Api.Requests
{
	public class LogEventRequest_Properties : LogEventRequest
	{
		public LogEventRequest_Properties () : base("Properties")
		{
		}
		
		public LogEventRequest_Properties Set_ActiveChallenge (string value)
		{
			setEventAttribute ("ActiveChallenge", value);
			return this;
		}
		
		public LogEventRequest_Properties Set_RemoveChallenge (string value)
		{
			setEventAttribute ("RemoveChallenge", value);
			return this;
		}
		
		/// <summary>
		/// DisplayNameSet, DailyCollected and AdsDisabled take strings, not bools, and are stored
		/// exactly as given; the level, reward and daily progress values go as longs.
		/// </summary>
		public LogEventRequest_Properties Set_DisplayNameSet (string value)
		{
			setEventAttribute ("DisplayNameSet", value);
			return this;
		}
		
		public LogEventRequest_Properties Set_LevelCompleted (long value)
		{
			setEventAttribute ("LevelCompleted", value);
			return this;
		}
		
		public LogEventRequest_Properties Set_RewardCollected (long value)
		{
			setEventAttribute ("RewardCollected", value);
			return this;
		}
		
		public LogEventRequest_Properties Set_DailyChallengeProgress (long value)
		{
			setEventAttribute ("DailyChallengeProgress", value);
			return this;
		}
		
		public LogEventRequest_Properties Set_DailyCollected (string value)
		{
			setEventAttribute ("DailyCollected", value);
			return this;
		}
		
		public LogEventRequest_Properties Set_AdsDisabled (string value)
		{
			setEventAttribute ("AdsDisabled", value);
			return this;
		}
	}
}
