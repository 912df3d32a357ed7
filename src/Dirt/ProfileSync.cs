/*
 * Sends two server commands. GetToken fetches this profile's token and its finish time, and
 * SyncWithOherProfile sends otherProfileToken under the "token" key. Each success raises its own
 * static event. A failed result changes no field and raises nothing.
 */
using Vellatix.Json;
using Vellatix.Server;
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ProfileSync : MonoBehaviour
    {
        public static event Action myTokenChanged;
        public static event Action profileWasSynced;

        public GameServerCommandInfo getTokenCommand;
        public GameServerCommandInfo syncWithTokeCommand;
        
        public string myToken;
        public DateTime myTokenFinishedAt;
        public string otherProfileToken;

        public void GetToken()
        {
            var command = GameServer.instance.CreateCommand(this.getTokenCommand);
            command.callback = () =>
            {
                if (command.GetResultFlag())
                {
                    this.myToken =
                        command.result.GetString("token", string.Empty);

                    // A missing "finishedAt" leaves default(DateTime), and a missing token becomes
                    // an empty string, not null.
                    this.myTokenFinishedAt =
                        command.result.GetDateTime("finishedAt", default(DateTime));

                    ProfileSync.myTokenChanged.SafeInvoke();
                }
            };
            command.start();
        }

        public void SyncWithOherProfile()
        {
            var command = GameServer.instance.CreateCommand( this.syncWithTokeCommand );
            // otherProfileToken is read here when the command is built, so it must be set before
            // calling.
            command.data.Set( "token", this.otherProfileToken );
            command.callback = () =>
            {
                if ( command.GetResultFlag() )
                {
                    ProfileSync.profileWasSynced.SafeInvoke();
                }
            };
            command.start();
        }
    }
}
