/*
 * Server-backed leaderboard: it sends the configured command with the useCountry flag and, on a
 * true result flag, parses each entry of the players list into a row that keeps the server's index
 * and score. A failed call yields an empty array, so the base loader gets rows rather than
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt {
	public class GlobalGameLeaderboard : GameLeaderboard {
		public GameServerCommandInfo getPlayersCommand;
		public bool useCountry;

		protected override IEnumerator C_LoadPlayers(CoroutineResult<GameLeaderboardPlayer[]> result) {
			var command = GameServer.instance.CreateCommand(getPlayersCommand);
			command.data.Set("useCountry", useCountry);

			yield return command.start();

			if (command.GetResultFlag()) {
				result.resultValue = 
					command.result.GetChildren<IDictionary<string, object>>("players").
					Select(GameLeaderboardUtils.ParsePlayer).
					ToArray();
			} else {
				result.resultValue = ArrayUtils.EmptyArray<GameLeaderboardPlayer>();
			}
		}
	}
}
