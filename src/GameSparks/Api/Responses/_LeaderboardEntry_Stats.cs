/*
 * A leaderboard row type that passes its GSData unchanged to the base type.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class _LeaderboardEntry_Stats : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_Stats (GSData data) : base(data)
		{
		}
	}
}
