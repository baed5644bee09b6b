/*
 * Exposes the "data", "first" and "last" object lists of an around-me leaderboard response as
 * sequences of _LeaderboardEntry_Stats, each wrapping one GSData object from the inherited
 * response.
 */
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class AroundMeLeaderboardResponse_Stats : GameSparks.Api.Responses.AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_Stats (GameSparks.Core.GSData data) : base(data)
		{
		}
		
		public GSEnumerable<_LeaderboardEntry_Stats> Data_Stats {
			get {
				// Each read of the property constructs a new GSEnumerable, whose lambda maps one
				// GSData element to one _LeaderboardEntry_Stats.
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_Stats>(response.GetObjectList ("data"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_Stats (data);
				});
			}
		}
		
		public GSEnumerable<_LeaderboardEntry_Stats> First_Stats {
			get {
				// Same mapping as Data_Stats, but reads the "first" key.
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_Stats>(response.GetObjectList ("first"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_Stats (data);
				});
			}
		}
		
		public GSEnumerable<_LeaderboardEntry_Stats> Last_Stats {
			get {
				return new GSEnumerable<GameSparks.Api.Responses._LeaderboardEntry_Stats>(response.GetObjectList ("last"), (data) => {
					return new GameSparks.Api.Responses._LeaderboardEntry_Stats (data);
				});
			}
		}
	}
}
