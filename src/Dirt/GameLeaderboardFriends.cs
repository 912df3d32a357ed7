/*
 * Leaderboard of the local player's social friends. Start resolves the configured social platform,
 * and canUse needs it initialized and logged in. Loading waits for the friend ids, sends them to
 * the server, converts the returned profiles, then adds the local player and test players before
 * sorting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Json;


namespace Vellatix.Dirt
{
    public class GameLeaderboardFriends : GameLeaderboard
    {
        public GameSocialPlatformInfo socialPlatformInfo;
        public GameServerCommandInfo getPlayersCommand;      

        private Vellatix.Social.SocialBase _social;

        public override bool canUse
        {
            get { return _social != null && _social.isInitialized && _social.isLoggedIn; }
        }

        private void Start()
        {
            Vellatix.Social.SocialPlatforms.TryGetSocial(socialPlatformInfo, out _social);
        }

        protected override IEnumerator C_LoadPlayers(CoroutineResult<GameLeaderboardPlayer[]> result)
        {
            string[] friendsIds = null;

            _social.GetFriends(friendsResult => {
                // A null friend list becomes empty, so the wait below still ends.
                friendsIds = friendsResult ?? new string[0];
            });

            // Polls once per frame until the GetFriends callback has run.
            while (friendsIds == null)
                yield return 0;
            
            var command = GameServer.instance.CreateCommand(getPlayersCommand);
            command.data.Set("ids", friendsIds);
            yield return command.start();

            var profiles = command.result.GetDecodings<GameServerProfileRating>("players");
            var resultPlayers = ConvertProfiles(profiles).ToList();
            resultPlayers.Add(GetMe());
            resultPlayers.AddRange(GenerateRandom(this.testUsersCount));

            result.resultValue = SortPlayers(resultPlayers);
        }
    }
}
