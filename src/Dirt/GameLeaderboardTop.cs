/*
 * Global leaderboard: it sends the command without parameters, converts the returned profiles,
 * adds test players and sorts the result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class GameLeaderboardTop : GameLeaderboard
    {
        public GameServerCommandInfo getPlayersCommand;

        protected override IEnumerator C_LoadPlayers(CoroutineResult<GameLeaderboardPlayer[]> result)
        {
            var command = GameServer.instance.CreateCommand(getPlayersCommand);
            yield return command.start();

            var profiles = command.result.GetDecodings<GameServerProfileRating>("players");
            var resultPlayers = ConvertProfiles(profiles).ToList();

            resultPlayers.AddRange(GenerateRandom(this.testUsersCount));

            result.resultValue = SortPlayers(resultPlayers);
        }
    }
}
