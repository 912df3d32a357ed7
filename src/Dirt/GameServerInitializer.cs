/*
 * Keeps one live GameServer. On Awake and on each SetServer call, it destroys the current server
 * object and instantiates the chosen info's prefab under this object, with its position, rotation
 * and scale reset.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GameServerInitializer:MonoBehaviour
	{
		public GameServerInfo defaultServer;

		GameServerInfo _currentServerInfo;
		GameServer _currentServer;

		void Awake()
		{
			SetServer(defaultServer);
		}

		public void SetServer(GameServerInfo info)
		{
			Debug.Log("Set server: "+info);
			_currentServerInfo=info;
			this.RestartCoroutine(C_InitServer);
		}

		IEnumerator C_InitServer()
		{
			if(null!=_currentServer)
			{
				Destroy(_currentServer.gameObject);
			}
			_currentServer=_currentServerInfo.LoadPrefab<GameServer>().Clone();
			_currentServer.transform.ResetPRS(transform);
			yield break;
		}
	}
}
