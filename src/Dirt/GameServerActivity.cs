/*
 * Polls the server for the online user count in a loop started by StartUpdateOnlineUsers. Each
 * pass waits for the scheduled time and for ServerProfile to be logged in, then runs the
 * configured command. On success it stores the count and raises activityChanged.
 */
using System.Collections;
using Vellatix.Server;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class GameServerActivity:MonoBehaviour
	{
		public GameServerCommandInfo getOnlineUsersCommand;
		public float refreshDelay;

		public static event System.Action activityChanged;

		public int onlineUsersCount
		{
			get;
			private set;
		}

		float _nextUpdateOfOnlineUsers;

		IEnumerator C_UpdateOnlineUsersCount()
		{
			while(true)
			{
				while(Time.realtimeSinceStartup<_nextUpdateOfOnlineUsers)
				{
					yield return 0;
				}

				ServerProfile serverProfile=AppModules.GetInstance<ServerProfile>();
				while(!serverProfile.isLoggedIn)
				{
					yield return 0;
				}

				var command=GameServer.instance.CreateCommand(getOnlineUsersCommand);
				yield return command.start();
				if(command.GetResultFlag())
				{
					// If the result lacks the key, the previous count is kept.
					onlineUsersCount=command.result.GetInt32("onlineUsersCount",onlineUsersCount);
					activityChanged.SafeInvoke();
				}
				
				// The next poll is timed from when this one finished. The field starts at 0, so
				// the first pass runs at once.
				_nextUpdateOfOnlineUsers=Time.realtimeSinceStartup+refreshDelay;
			}
		}

		public void StartUpdateOnlineUsers()
		{
			this.RestartCoroutine(C_UpdateOnlineUsersCount);
		}

		public void StopUpdaeOnlineUsers()
		{
			this.StopCoroutine(C_UpdateOnlineUsersCount);
		}
	}
}
