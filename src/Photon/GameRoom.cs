/*
 * Keeps the state of one joined Photon room: a roster of RoomPlayer objects keyed by PhotonPlayer,
 * a static instance pointer, and static events raised from Photon callbacks. Outside code calls
 * RoomJoined after joining, which registers this object for Photon messages, builds the roster and
 * runs the OnRoomJoined hook, and RoomLeft undoes these steps. In between, connect and disconnect
 * callbacks keep the roster current. Custom events travel as JSON through one RPC and are
 * dispatched by name through customEvents.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Vellatix.Json;
using UnityEngine;
using UnityUtils;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Vellatix.Photon
{
	/// <summary>
	/// It's like a container for Photon.
	/// Contains information about the joined room, its players and custom events.
	/// </summary>
	[RequireComponent(typeof (PhotonView))]
	public abstract class GameRoom : MonoBehaviour
	{
		/// <summary>
		/// These events are static, so subscribers can attach without a GameRoom reference, and
		/// they are raised through SafeInvoke from the callbacks below.
		/// </summary>
		public static event Action<RoomPlayer> roomPlayerConnected;
		public static event Action<RoomPlayer> roomPlayerDisconnected;
		public static event Action         roomMasterChanged;
		public static event Action         roomPropertiesChanged;
		public static event Action         playerPropertiesChanged;

		/// <summary>
		/// Awake assigns this to the PhotonView, so every client uses the same fixed view id and
		/// RPCs from one client reach this view on the others.
		/// </summary>
		[Range(1, 999)]
		public           int    roomPhotonViewId        = 500;

		/// <summary>
		/// Handlers are keyed by the event name that SendCustomEvent writes into the payload, and
		/// OnCustomEvent looks them up by that name.
		/// </summary>
		public static readonly EventsMap<string, RoomCustomEventData> customEvents = new EventsMap<string, RoomCustomEventData>();

		private static GameRoom _instance;

		public static GameRoom instance        { get { return _instance; } }
		protected GameNetwork  gameNetwork     { get; private set; }
		public    GameRoomInfo info            { get; set; }
		public    double       networkTime     { get { return gameNetwork.time; } }
		public    bool         isMaster        { get { return PhotonNetwork.isMasterClient; } }
		public    Room         photonRoom      { get; private set; }
		public    PhotonView   photonView      { get; private set; }
		/// <summary>
		/// This reads photonRoom, so it is usable only between RoomJoined and RoomLeft, while
		/// photonRoom is set.
		/// </summary>
		public    int          maxPlayersCount { get { return photonRoom.maxPlayers; } }
		public    RoomPlayer   localPlayer     { get; private set; }

		private readonly Dictionary<PhotonPlayer, RoomPlayer> _players  = new Dictionary<PhotonPlayer, RoomPlayer>(4);
		public           IEnumerable<RoomPlayer>              players   { get { return _players.Values; } }
		public           int                                  playersCount { get { return _players.Count; } }

		private void Awake()
		{
			info = DBUtils.GetDBItem<GameRoomInfo>(this);
			gameNetwork = GameNetwork.instance;
			photonView = GetComponent<PhotonView>();
			photonView.viewID = roomPhotonViewId;
		}

		public void RoomJoined()
		{
			PhotonUtils.AddPhotonMessageTargets(gameObject);
			photonRoom = PhotonNetwork.room;
			// The roster is cleared first so the Add calls below do not meet keys from an earlier
			// room, which Dictionary.Add would reject.
			_players.Clear();

			localPlayer = CreatePlayer(PhotonNetwork.player);
			// The local player and players already in the room are marked connected here.
			localPlayer.isConnected = true;
			_players.Add(PhotonNetwork.player, localPlayer);
			foreach (var photonPlayer in PhotonNetwork.otherPlayers)
			{
				var otherPlayer = CreatePlayer(photonPlayer);
				otherPlayer.isConnected = true;
				_players.Add(photonPlayer, otherPlayer);
			}

			// ClearState runs after the roster exists, and OnRoomJoined runs last, so subclass
			// hooks see the full player list and the instance pointer.
			ClearState();
			if (_instance != null)
				Debug.LogWarning("Some GameRoom already exists", _instance);
			else
				_instance = this;
			OnRoomJoined();
		}

		protected virtual void OnRoomJoined()
		{
		}

		public void RoomLeft()
		{
			PhotonUtils.RemovePhotonMessageTargets(gameObject);
			photonRoom = null;
			_players.Clear();
			// This requires an earlier RoomJoined, since otherwise localPlayer is null here.
			localPlayer.isConnected = false;
			localPlayer = null;
			ClearState();
			if (_instance != this)
				Debug.LogWarning("Some GameRoom already exists", _instance);
			else
				_instance = null;
			OnRoomLeft();
		}

		protected virtual void OnRoomLeft()
		{
		}

		protected virtual void ClearState()
		{
		}

		public void KickPlayer(RoomPlayer player)
		{
			KickPlayer(player.photonPlayer);
		}

		public void KickPlayer(PhotonPlayer photonPlayer)
		{
			// Only the master client may close another player's connection, and on other clients
			// the call does nothing.
			if (isMaster)
				PhotonNetwork.CloseConnection(photonPlayer);
		}

		public RoomPlayer GetPlayer(PhotonPlayer photonPlayer)
		{
			// Null is passed as the fallback, so a player not in the roster gives null.
			return _players.GetValue(photonPlayer, null);
		}

		#region Photon Callbacks

		protected virtual void OnMasterClientSwitched()
		{
			roomMasterChanged.SafeInvoke();
		}

		protected virtual void OnPhotonCustomRoomPropertiesChanged()
		{
			roomPropertiesChanged.SafeInvoke();
		}

		protected virtual void OnPhotonPlayerPropertiesChanged()
		{
			playerPropertiesChanged.SafeInvoke();
		}

		protected virtual void OnPhotonPlayerConnected(PhotonPlayer photonPlayer)
		{
			Debug.Log("OnPhotonPlayerConnected " + photonPlayer.name);
			if (!photonRoom.open)
				Debug.LogWarning("Player connected when room closed");
			var player = CreatePlayer(photonPlayer);
			player.isConnected = true;
			// Dictionary.Add throws if this PhotonPlayer is already in the roster.
			_players.Add(photonPlayer, player);
			roomPlayerConnected.SafeInvoke(player);
		}

		protected virtual RoomPlayer CreatePlayer(PhotonPlayer photonPlayer)
		{
			return new RoomPlayer(photonPlayer);
		}

		protected virtual void OnPhotonPlayerDisconnected(PhotonPlayer photonPlayer)
		{
			Debug.Log("OnPhotonPlayerDisconnected " + photonPlayer.name);
			var player = _players.GetValue(photonPlayer, null);
			if (player == null)
				return;
			// The player is marked disconnected before removal, so roomPlayerDisconnected handlers
			// receive it with isConnected false.
			player.isConnected = false;
			_players.Remove(photonPlayer);

			roomPlayerDisconnected.SafeInvoke(player);
		}

		#endregion

		#region Events over Photon

		public void SendCustomEvent(string name)
		{
			// With AllBuffered, Photon delivers the call to everyone now and also keeps it for
			// players who join later.
			SendCustomEvent(name, new Hash(), PhotonTargets.AllBuffered);
		}

		public void SendCustomEvent(string name, IDictionary<string, object> data)
		{
			SendCustomEvent(name, data, PhotonTargets.AllBuffered);
		}

		public void SendCustomEvent(string name, IDictionary<string, object> data, PhotonTargets targets)
		{
			if (data == null)
				data = new Hash();
			// These keys are written into the caller's dictionary, so the passed data also gains
			// them.
			JsonBaseUtils.Set(data, "eventName", name);
			JsonBaseUtils.Set(data, "sendedAt", networkTime);
			// A Hash is used as is, and any other dictionary is copied into a new Hash so it can
			// be turned into a JSON string.
			var hash = data as Hash ?? new Hash(data);
			photonView.RPC(OnCustomEvent, targets, hash.ToString());
		}

		[PunRPC]
		protected void OnCustomEvent(string json, PhotonMessageInfo messageInfo)
		{
			// Missing fields fall back to an empty name and a sendedAt of 0. With sendedAt 10.25
			// and receivedAt 10.40, the event took 0.15 in network time.
			var data  = Hash.FromString(json);
			var eventData = new RoomCustomEventData
			                {
				                name        = data.GetString("eventName", string.Empty),
				                sendedAt    = data.GetDouble("sendedAt", 0.0),
				                data        = data,
				                messageInfo = messageInfo,
				                receivedAt  = networkTime,
			                };
			customEvents.Invoke(eventData.name, eventData);
		}

		#endregion
	}
}
