/*
 * Global holder that, in Awake, clones one GameLeaderboard prefab per GameLeaderboardInfo in the
 * database, using the supported implementation of each info, resets each clone's transform under
 * this object, names it after the info and maps info to clone for GetLeaderboard.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
	public class GameLeaderboards : MonoBehaviour {
		private static GameLeaderboards _instance;
		private readonly Dictionary<GameLeaderboardInfo, GameLeaderboard> _leaderboards = new Dictionary<GameLeaderboardInfo, GameLeaderboard>();

		public static GameLeaderboards instance => _instance;
		
		private void Awake() {
			// A copy that fails the global instance check builds nothing.
			if (!this.CheckGlobalInstance(ref _instance))
				return;
			
			var leaderboards = DB.GetItems<GameLeaderboardInfo>();
			
			foreach (var leaderboardInfo in leaderboards) {
				var leaderboardImplementation =
					ImplementationUtils.GetSupportedImplementationOrSelf(leaderboardInfo);
				
				var leaderboard = DBUtils.LoadPrefab<GameLeaderboard>(leaderboardImplementation).Clone();
				
				leaderboard.transform.ResetPRS(transform);
				leaderboard.name = leaderboardInfo.name;
				
				// Dictionary.Add throws if the same info object appears twice.
				_leaderboards.Add(leaderboardInfo, leaderboard);
			}
		}

		public GameLeaderboard GetLeaderboard(GameLeaderboardInfo info) {
			return _leaderboards.GetValue(info);
		}

		public void ClearCache() {
			_leaderboards.Values.ForEach(l => l.ClearPlayers());
		}
	}
}
