/*
 * Leaderboard for the PlayerRankInfo DB item set in Awake. It requests players rated between that
 * rank's start and end rating, adds test players and sorts. The local player appears only when the
 * server returns them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class GameLeaderboardRank : GameLeaderboard
    {
        public GameServerCommandInfo getPlayersCommand;

        public PlayerRankInfo rankInfo
        {
            get; private set;
        }

        protected override void Awake()
        {
            base.Awake();
            // Must run before loading, which reads the rating bounds.
            rankInfo = DBUtils.GetDBItem<PlayerRankInfo>(this);
        }

        protected override IEnumerator C_LoadPlayers(CoroutineResult<GameLeaderboardPlayer[]> result)
        {                       
            var command = GameServer.instance.CreateCommand(getPlayersCommand);
            command.data.Set("minRating", rankInfo.startRating);
            command.data.Set("maxRating", rankInfo.endRating);
            yield return command.start();

            var profiles = command.result.GetDecodings<GameServerProfileRating>("players");
            var resultPlayers = ConvertProfiles(profiles).ToList();

            resultPlayers.AddRange(GenerateRandom(this.testUsersCount));

            result.resultValue = SortPlayers(resultPlayers);
        }
    }
}
