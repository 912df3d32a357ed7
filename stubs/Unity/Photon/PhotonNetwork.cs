// Stands in for Photon PUN 1.8x classic (PhotonNetwork and its enums): the Photon service in offline
// mode on this machine. Connecting succeeds, a room that is joined or created is local with the
// local player as its master, and RPCs reach the local objects. Callbacks (OnConnectedToMaster,
// OnJoinedRoom ...) are sent by name on the next frame, as the service's answers would be.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PhotonTargets
{
	All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer
}

public enum ClientState
{
	PeerCreated, ConnectingToMasterserver, ConnectedToMaster, Joining, Joined, Leaving, Disconnecting, Disconnected
}

public enum ConnectionState
{
	Disconnected, Connecting, Connected, Disconnecting
}

public enum CloudRegionCode
{
	eu, us, asia, jp, au, usw, sa, cae, kr, @in, ru, rue, none
}

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	// Raised for events sent to the local player; see NetworkingPeer.OpRaiseEvent.
	public static EventCallback OnEventCall;

	// When set, callbacks go to these objects only; otherwise to every active MonoBehaviour's object.
	public static HashSet<GameObject> SendMonoMessageTargets;

	public static int sendRate = 20;
	public static int sendRateOnSerialize = 10;

	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	public static readonly PhotonPlayer player = new PhotonPlayer(1, true);

	public static ClientState connectionStateDetailed { get; private set; }
	public static Room room { get; private set; }

	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool inRoom { get { return connectionStateDetailed == ClientState.Joined; } }
	public static bool insideLobby { get { return false; } }
	public static bool isMasterClient { get { return inRoom; } }
	public static PhotonPlayer masterClient { get { return inRoom ? player : null; } }
	public static PhotonPlayer[] otherPlayers { get { return new PhotonPlayer[0]; } }
	public static double time { get { return (uint)networkingPeer.ServerTimeInMilliSeconds / 1000.0; } }

	public static bool connected
	{
		get { return connectionState == ConnectionState.Connected; }
	}

	public static bool connectedAndReady
	{
		get { return connectionStateDetailed == ClientState.ConnectedToMaster || connectionStateDetailed == ClientState.Joined; }
	}

	public static ConnectionState connectionState
	{
		get
		{
			switch (connectionStateDetailed)
			{
				case ClientState.PeerCreated:
				case ClientState.Disconnected:
					return ConnectionState.Disconnected;
				case ClientState.ConnectingToMasterserver:
					return ConnectionState.Connecting;
				case ClientState.Disconnecting:
					return ConnectionState.Disconnecting;
				default:
					return ConnectionState.Connected;
			}
		}
	}

	// Pings the regions first; with no best region stored yet, the one with the lowest ping is stored.
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (PhotonHandler.BestRegionCodeInPreferences == CloudRegionCode.none)
		{
			PhotonHandler.BestRegionCodeInPreferences = networkingPeer.GetBestRegion();
		}
		return Connect();
	}

	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		return Connect();
	}

	private static bool Connect()
	{
		if (connectionState != ConnectionState.Disconnected)
		{
			Debug.LogWarning("Photon: already connected or connecting: " + connectionStateDetailed);
			return false;
		}
		connectionStateDetailed = ClientState.ConnectingToMasterserver;
		PhotonHandler.Post(() =>
		{
			connectionStateDetailed = ClientState.ConnectedToMaster;
			PhotonHandler.Send("OnConnectedToPhoton");
			PhotonHandler.Send("OnConnectedToMaster");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected)
		{
			return;
		}
		connectionStateDetailed = ClientState.Disconnecting;
		PhotonHandler.Post(() =>
		{
			bool wasInRoom = room != null;
			room = null;
			connectionStateDetailed = ClientState.Disconnected;
			if (wasInRoom)
			{
				PhotonHandler.Send("OnLeftRoom");
			}
			PhotonHandler.Send("OnDisconnectedFromPhoton");
		});
	}


	// No rooms are listed: the only rooms are the ones this machine enters.
	public static RoomInfo[] GetRoomList()
	{
		return new RoomInfo[0];
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return EnterRoom(roomName, roomOptions, true);
	}

	public static bool JoinRoom(string roomName)
	{
		return EnterRoom(roomName, null, false);
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return EnterRoom(roomName, roomOptions, true);
	}

	private static bool EnterRoom(string roomName, RoomOptions roomOptions, bool create)
	{
		if (connectionStateDetailed != ClientState.ConnectedToMaster)
		{
			Debug.LogError("Photon: can't enter a room now: " + connectionStateDetailed);
			return false;
		}
		connectionStateDetailed = ClientState.Joining;
		PhotonHandler.Post(() =>
		{
			if (connectionStateDetailed != ClientState.Joining)
			{
				return;
			}
			room = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, roomOptions ?? new RoomOptions());
			connectionStateDetailed = ClientState.Joined;
			if (create)
			{
				PhotonHandler.Send("OnCreatedRoom");
			}
			PhotonHandler.Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (!inRoom)
		{
			Debug.LogWarning("Photon: not in a room");
			return false;
		}
		connectionStateDetailed = ClientState.Leaving;
		PhotonHandler.Post(() =>
		{
			if (connectionStateDetailed != ClientState.Leaving)
			{
				return;
			}
			room = null;
			connectionStateDetailed = ClientState.ConnectedToMaster;
			PhotonHandler.Send("OnLeftRoom");
			PhotonHandler.Send("OnConnectedToMaster");
		});
		return true;
	}

	// Only other players can be kicked, and there are none on this machine.
	public static bool CloseConnection(PhotonPlayer kickPlayer)
	{
		Debug.LogWarning("Photon: no connection to close for " + kickPlayer);
		return false;
	}

	internal static void EndSession()
	{
		connectionStateDetailed = ClientState.PeerCreated;
		room = null;
		SendMonoMessageTargets = null;
	}

	public static void RPC(PhotonView view, string methodName, PhotonTargets target, bool encrypt, params object[] parameters)
	{
		if (!inRoom)
		{
			Debug.LogWarning("Photon: RPC " + methodName + " outside a room is not sent");
			return;
		}
		if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
		{
			view.ExecuteRpc(methodName, parameters);
		}
	}

	public static void RPC(PhotonView view, string methodName, PhotonPlayer targetPlayer, bool encrypt, params object[] parameters)
	{
		if (!inRoom)
		{
			Debug.LogWarning("Photon: RPC " + methodName + " outside a room is not sent");
			return;
		}
		if (targetPlayer != null && targetPlayer.isLocal)
		{
			view.ExecuteRpc(methodName, parameters);
		}
	}
}
