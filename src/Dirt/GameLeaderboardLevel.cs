/*
 * Leaderboard for one ranked level, taken from the LevelLeaderboardInfo DB item in Awake. Loading
 * fetches the level's players, optionally limited by country, and merges in test players. It
 * numbers the list, makes sure the local player is present, then asks the server for the local
 * player's index with a second command. In sortAround mode the numbering is rebuilt around that
 * index. A local player without a position is dropped, and the list is sorted by index.
 * _myPosition is shared by hasPosition and LoadMyPosition and is cleared with the cache.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class GameLeaderboardLevel : GameLeaderboard
    {
        public GameServerCommandInfo getPlayersCommand;
        public GameServerCommandInfo getMyIndexCommand;
        public bool enabledWhenHasPosition;
        public bool useCountry;
        public bool sortAround;

        /// <summary>
        /// -1 means no known position; hasPosition tests for 0 or more.
        /// </summary>
        private int _myPosition = -1;

        public int myPosition
        {
            get { return _myPosition; }
        }

        public bool hasPosition
        {
            get { return _myPosition >= 0; }
        }

        public RankedLevelInfo levelInfo
        {
            get; private set;
        }

        protected override void Awake()
        {
            base.Awake();
            this.levelInfo = DBUtils.GetDBItem<LevelLeaderboardInfo>(this).levelInfo;
        }

        protected override IEnumerator C_LoadPlayers(CoroutineResult<GameLeaderboardPlayer[]> result)
        {
            var command = GameServer.instance.CreateCommand(getPlayersCommand);
            command.data.Set("item", levelInfo.name);
            if (useCountry)
            {
                var country = Profile.instance.country;
                command.data.Set("countryCode", country.name);
            }
            yield return command.start();

            var resultPlayers = command.result.GetChildren<IDictionary<string, object>>("players").Select(jo => ParsePlayer(jo)).ToList();
            
            if (this.testUsersCount > 0)
            {                
                resultPlayers.AddRange(GenerateRandom(this.testUsersCount));
                // With test players the list is re-sorted by descending score (key is minus
                // score).
                ArrayUtils.Sort(resultPlayers, p => -p.score);
            }
            if (!sortAround)
            {
                // Without sortAround, indexes follow the list order as the server and test data
                // gave it.
                UpdateIndexes(resultPlayers);
            }
            
            if (!resultPlayers.Any(p => p.isLocalPlayer))
            {
                // The local player is appended when the server list does not include them, so a
                // row exists to receive the server index.
                resultPlayers.Add(GetMe());
            }
            var localPlayer = resultPlayers.First(p => p.isLocalPlayer);

            // Sets the local player's score from the RankedLevels entry and the index from the
            // server, and stores that index in _myPosition.
            yield return StartCoroutine(C_GetMyIndex(localPlayer));

            if (sortAround)
            {
                var myIndex = resultPlayers.FirstIndexOf(localPlayer);
                for (var i = 0; i < resultPlayers.Count; i++)
                {
                    // Renumbers relative to the local player's server index: with index 50 at list
                    // position 2, position 0 gets 48 and position 4 gets 52.
                    resultPlayers[i].index = localPlayer.index + i - myIndex;
                }
            }

            if (!hasPosition)
            {
                // When the server returned no index (-1), the local player is not shown.
                resultPlayers.Remove(localPlayer);
            }

            resultPlayers.Sort((p1, p2) => p1.index - p2.index);

            result.resultValue = resultPlayers.ToArray();
        }

        private GameLeaderboardPlayer ParsePlayer(IDictionary<string, object> jo)
        {
            // The score comes from the key made of the level name plus "@rating", and defaults to
            // 0.
            var p = new GameLeaderboardPlayer
            {
                serverId = jo.GetString("_id", string.Empty),
                identities = new ProfileIdentities(jo.GetEnumerable<string>("ids")),
                userName = jo.GetString("userName", string.Empty),
                score = jo.GetInt32(this.levelInfo.name + "@rating", 0),
            };
            p.userAvatar = jo.GetAvatarOrDefault(p.serverId);
            p.userBackground = jo.GetBackgroundOrDefault(p.serverId);

            return p;
        }

        private IEnumerator C_GetMyIndex(GameLeaderboardPlayer player)
        {
            var command = GameServer.instance.CreateCommand(getMyIndexCommand);
            command.data.Set("item", levelInfo.name);
            if (useCountry)
            {
                var country = Profile.instance.country;
                command.data.Set("countryCode", country.name);
            }
            yield return command.start();

            var rankedLevels = AppModules.GetInstance<RankedLevels>();
            var levelEntry = rankedLevels.GetItemEntry(this.levelInfo);

            player.score = levelEntry.currentRating;
            // A missing index gives -1, which leaves hasPosition false.
            player.index = command.result.GetInt32("index", -1);

            this._myPosition = player.index;
        }

        public UnityEngine.Coroutine LoadMyPosition()
        {
            // While a load runs, this waits for it, since the load also fetches the index;
            // otherwise it fetches the index alone for GetMe().
            return loading ? WaitForLoading() : StartCoroutine(C_GetMyIndex(GetMe()));
        }

        protected override void OnClearCache()
        {
            _myPosition = -1;
        }
    }
}
