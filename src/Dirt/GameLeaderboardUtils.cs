/*
 * Builds leaderboard rows from a server JSON object, for the local profile alone, or as random
 * test data. Parsed and local rows take their local-player flag from the ServerProfile module's
 * server id.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public static class GameLeaderboardUtils {
		public static GameLeaderboardPlayer ParsePlayer(IDictionary<string, object> jo) {
			var result = new GameLeaderboardPlayer();
			result.serverId = jo.GetString("_id");
			result.userName = jo.GetString("userName");
			result.points = jo.GetInt32("score");
			result.index = jo.GetInt32("index");
			result.userAvatar = AvatarInfoUtils.GetAvatarOrDefault(jo, result.serverId);

			var serverProfile = AppModules.GetInstance<ServerProfile>();

			// Without a server profile or with an empty id the flag stays false, so no parsed row
			// is marked local.
			if (serverProfile != null && !string.IsNullOrEmpty(serverProfile.serverId)) {
				result.isLocalPlayer = result.serverId == serverProfile.serverId;
			}

			return result;
		}

		public static GameLeaderboardPlayer GetMe() {
			var profile = Profile.instance;
			var serverProfile = AppModules.GetInstance<ServerProfile>();

			// Index -1 leaves this row outside the ranked positions.
			return new GameLeaderboardPlayer {
				serverId = serverProfile.serverId,
				userName = profile.userName,
				userAvatar = profile.userAvatarInfo,
				index = -1,
				isLocalPlayer = true
			};
		}

		public static IEnumerable<GameLeaderboardPlayer> GenerateRandom(int count) {
			for (var i = 0; i < count; ++i) {
				// Points fall in 0 to 999, since Unity's integer Random.Range excludes its
				// maximum, and each row gets a new GUID as its id.
				yield return new GameLeaderboardPlayer {
					points = UnityEngine.Random.Range(0, 1000),
					userName = GameUtils.GenerateWord(5, 30),
					serverId = Guid.NewGuid().ToString(),
					userAvatar = ArrayUtils.RandomItem(DB.GetItems<AvatarInfo>())
				};
			}
		}
	}
}
