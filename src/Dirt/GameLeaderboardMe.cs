/*
 * Leaderboard of players whose rating lies inside the local player's current rank, from its
 * startRating to its endRating. The local player is added when the server did not return them,
 * then test players are added and the list is sorted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class GameLeaderboardMe : GameLeaderboard
    {        
        public GameServerCommandInfo getPlayersCommand;

        protected override IEnumerator C_LoadPlayers(CoroutineResult<GameLeaderboardPlayer[]> result)
        {
            var rank = Profile.instance.currentRankInfo;
            var min = rank.startRating;
            var max = rank.endRating;

            var command = GameServer.instance.CreateCommand(getPlayersCommand);
            command.data.Set("minRating", min);
            command.data.Set("maxRating", max);
            yield return command.start();

            var profiles = command.result.GetDecodings<GameServerProfileRating>("players");
            var resultPlayers = ConvertProfiles(profiles).ToList();
            var me = GetMe();

            // Matches by ProfileIdentities equality, which compares the sorted id arrays, so the
            // local player appears once.
            if (!resultPlayers.Any(p => p.identities == me.identities))
            {
                resultPlayers.Add(me);
            }

            resultPlayers.AddRange(GenerateRandom(this.testUsersCount));

            result.resultValue = SortPlayers(resultPlayers);
        }
    }
}
