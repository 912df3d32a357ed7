/*
 * Runs a networked ride. It reconnects to the network and waits for the matchmaking server's room
 * data. It then builds player slots for the local player, the other users and the bots, joins the
 * room and spawns every player. Each client announces readiness with a custom event, and the
 * master sends the start event once every connected human is ready. Every client starts at that
 * event's send time plus preStartDelay. Die and finish events are applied to the shared
 * _allPlayers slots, room changes re-check connections and the start condition, and a watchdog
 * forces a start when readiness stalls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vellatix.Photon;

namespace Vellatix.Dirt {
	public class BaseRideNetwork : Ride {
		/// <summary>
		/// Largest gap, in rideTime units, between the locally measured finish time and the
		/// networked one for which the local time replaces the networked time in results.
		/// </summary>
		public float maxRideResultDelay = 1;
		/// <summary>
		/// Seconds of real time C_Initialize waits for currentRoomData before it clears the ride
		/// and exits.
		/// </summary>
		public float maxTimeToWaitServerData = 30;
		/// <summary>
		/// Seconds after the latest human ready timestamp before C_WaitForPlayers forces the start.
		/// </summary>
		public float maxTimeToWaitPlayersReady = 5;
		/// <summary>
		/// Added to the start event's send time so all clients start at the same timer value; an
		/// event sent at 100 starts the ride at 103.
		/// </summary>
		public float preStartDelay = 3;

		private NetworkService _networkService;
		private ServerMatchmaking _matchmaking;

		/// <summary>
		/// Rebuilt by UpdatePlayers in a fixed order: the local player first, then other users,
		/// then bots. Every lookup, readiness check and connection check runs over this list.
		/// </summary>
		private List<RideNetworkPlayerSlot> _allPlayers = new List<RideNetworkPlayerSlot>();

		private RoomData _roomData;

		private IPlayableBaseEntry _levelEntry;
		private RideSceneInfo _levelSceneInfo;

		public BaseRideRoom baseRoom { get; private set; }

		/// <summary>
		/// True whenever the client is not in a room, so a client outside a room takes the master's
		/// role.
		/// </summary>
		public bool isMaster {
			get { return !GameNetwork.instance.inRoom || GameRoom.instance.isMaster; }
		}

		public bool wasConnected { get; private set; }

		public IPlayableBaseEntry levelEntry {
			get { return _levelEntry; }
		}

		/// <summary>
		/// The level entry and scene must be cached before the coroutines start, because
		/// C_Initialize reads them. C_CheckLoadingPlayers runs alongside it until _roomData is set.
		/// </summary>
		protected override void Initialize() {
			ClearRideState();

			_networkService = GetComponent<NetworkService>();
			_matchmaking = AppModules.GetInstance<ServerMatchmaking>();

			_levelEntry = _matchmaking.currentLevelEntry;
			_levelSceneInfo = _matchmaking.currentLevelScene;

			StartCoroutine(C_Initialize());
			StartCoroutine(C_CheckLoadingPlayers());
		}

		private IEnumerator C_Initialize() {
			var module = _levelEntry.info.GetModule();
			var roomInfo = module.roomInfo;

			// Disconnecting first means the ride always starts on a fresh connection.
			yield return _networkService.DisconnectFromNetwork();
			yield return _networkService.ConnectToNetwork();

			var startedAt = Time.realtimeSinceStartup;

			Debug.Log("Wait for server data");

			// Polls once per frame and uses unscaled real time, so a changed timeScale does not
			// stretch the timeout.
			while (_matchmaking.currentRoomData == null && Time.realtimeSinceStartup - startedAt < maxTimeToWaitServerData) {
				yield return 0;
			}

			if (_matchmaking.currentRoomData == null) {
				Debug.LogError("No data from server");
				_matchmaking.ClearRide();
				GUIPopups.instance.Hide(_levelSceneInfo.loadingPopup);
				Exit();
				yield break;
			}

			Debug.Log("Initialize player slots");

			// Setting _roomData here ends the loop in C_CheckLoadingPlayers, so the slots built
			// below are not rebuilt again.
			_roomData = _matchmaking.currentRoomData;
			UpdatePlayers(_matchmaking.loadingRoomData);

			// bots are always ready
			_allPlayers.Where(p => p.isBot).ForEach(p => p.stateData.ready = true);

			CreateUnits();

			// The units are created before the room join and initialised after it. wasConnected
			// records whether the join actually put the client in a room.
			yield return _networkService.JoinRoom(_roomData);

			wasConnected = PhotonNetwork.inRoom;

			InitUnits();
			// Marks other players who are missing from the room as disconnected and ready, so they
			// cannot hold up the start.
			CheckNetworkPlayers();

			InitializeTrack();

			PrepareCache();

			foreach (var player in players) {
				ResetPlayer(player);
				SpawnPlayer(player);
			}

			UpdatePlayersResultPosition();

			OnRideReady();

			yield return GUIPopups.instance.Hide(_levelSceneInfo.loadingPopup);

			// C_WaitForPlayers idles until the local slot is marked ready, which only
			// OnPlayerReadyEvent does.
			_networkService.SendCustomEvent(OnPlayerReadyEvent, localPlayer.GetPlayerRideId());
			MonoBehaviourUtils.StartCoroutine(this, C_WaitForPlayers);
		}

		/// <summary>
		/// Rebuilds the slots and units whenever the loading data's version changes. It stops once
		/// room data arrives or if there is no loading data. The first pass always runs because
		/// version starts at -1.
		/// </summary>
		private IEnumerator C_CheckLoadingPlayers() {
			var loadingRoomData = _matchmaking.loadingRoomData;
			var version = -1;

			while (_roomData == null && loadingRoomData != null) {
				if (loadingRoomData.version != version) {
					UpdatePlayers(loadingRoomData);
					CreateUnits();

					version = loadingRoomData.version;
				}

				yield return 0;
			}
		}

		/// <summary>
		/// Clears and refills the slots. A user whose serverId matches this profile is skipped, so
		/// the local player appears only once.
		/// </summary>
		private void UpdatePlayers(RoomLoadingData data) {
			var serverId = AppModules.GetInstance<ServerProfile>().serverId;

			_allPlayers.Clear();

			_allPlayers.Add(new RideNetworkPlayerSlot(data.localPlayer, true, false));

			foreach (var userData in data.users) {
				if (userData.serverId != serverId)
					_allPlayers.Add(new RideNetworkPlayerSlot(userData, false, false));
			}

			foreach (var botData in data.bots) {
				_allPlayers.Add(new RideNetworkPlayerSlot(botData, false, true));
			}
		}

		protected override IEnumerable<IRidePlayer> GetAllPlayers() {
			return _allPlayers.Cast<IRidePlayer>();
		}

		/// <summary>
		/// bots and botDifficults are parallel lists, so the bot's index picks its difficulty. An
		/// index outside botDifficults yields 0 through ElementAtOrDefault.
		/// </summary>
		public override float GetBotDifficult(IRidePlayer player) {
			if (_roomData == null) {
				Debug.LogWarning("No room data");
				return 0;
			}

			if (player.IsBot()) {
				var index = _roomData.bots.FirstIndexOf(d => d.serverId == player.playerId);
				return _roomData.botDifficults.ElementAtOrDefault(index);
			}

			return 0;
		}

		public override string GetTrackString() {
			return _roomData.trackString;
		}

		protected override void LocalPlayerDie(IRidePlayer player) {
			if (player.IsGhost())
				return;

			_networkService.SendCustomEvent(OnPlayerDieEvent, player.GetPlayerRideId());
		}

		/// <summary>
		/// The local finish time is recorded only the first time, then compared with any networked
		/// finish already received.
		/// </summary>
		protected override bool RidePlayerFinished(IRidePlayer ridePlayer) {
			var player = (RideNetworkPlayerSlot) ridePlayer;

			if (!player.localFinished) {
				player.localFinished = true;
				player.localRideTime = rideTime;
				CheckPlayerRideTime(player);
			}

			return base.RidePlayerFinished(ridePlayer);
		}

		protected override void LocalPlayerFinished(IRidePlayer player) {
			_networkService.SendCustomEvent(OnPlayerFinishedEvent, player.GetPlayerRideId());
		}

		/// <summary>
		/// Acts only when both the local and the networked finish exist, whichever arrives second.
		/// For example, networked 62.4 and local 62.1 give a delta of 0.3, which is under 1, so
		/// 62.1 is kept and positions are recomputed. A delta of 1.5 keeps the networked time.
		/// </summary>
		private void CheckPlayerRideTime(RideNetworkPlayerSlot player) {
			if (!player.localFinished || !player.stateData.finished)
				return;

			var localTime = player.localRideTime;
			var networkTime = player.stateData.rideTime;

			var delta = networkTime - localTime;

			if (player.stateData.finished && Mathf.Abs(delta) < maxRideResultDelay) {
				player.stateData.rideTime = localTime;
				UpdatePlayersResultPosition();
			}
		}

		/// <summary>
		/// Restarts the same level through matchmaking with the local player's current bike. It
		/// does nothing but log if the level can no longer be played.
		/// </summary>
		public override void Restart() {
			if (_levelEntry.canPlay) {
				isRiderRestarted = true;

				_matchmaking.ClearRide();

				CurrentRide.bike = localPlayer.playerData.bikeData.info;
				CurrentRide.info = _levelEntry.info;

				_matchmaking.StartRide(_levelEntry, true, null);
			} else {
				Debug.LogWarning("Cant play level: " + _levelEntry.info);
			}
		}

		/// <summary>
		/// Subscriptions are paired with OnDisable, so a disabled ride gets no network or room
		/// callbacks.
		/// </summary>
		protected virtual void OnEnable() {
			NetworkService.AddEventReceiver(OnPlayerReadyEvent);
			NetworkService.AddEventReceiver(OnStartRideEvent);
			NetworkService.AddEventReceiver(OnPlayerDieEvent);
			NetworkService.AddEventReceiver(OnPlayerFinishedEvent);

			GameRoom.roomPlayerConnected += OnRoomPlayerConnected;
			GameRoom.roomPlayerDisconnected += OnRoomPlayerDisconnected;
			GameRoom.roomMasterChanged += OnMasterChanged;
			GameNetwork.leftRoom += OnLeftRoom;
		}

		protected virtual void OnDisable() {
			NetworkService.RemoveEventReceiver(OnPlayerReadyEvent);
			NetworkService.RemoveEventReceiver(OnStartRideEvent);
			NetworkService.RemoveEventReceiver(OnPlayerDieEvent);
			NetworkService.RemoveEventReceiver(OnPlayerFinishedEvent);

			GameRoom.roomPlayerConnected -= OnRoomPlayerConnected;
			GameRoom.roomPlayerDisconnected -= OnRoomPlayerDisconnected;
			GameRoom.roomMasterChanged -= OnMasterChanged;
			GameNetwork.leftRoom -= OnLeftRoom;
		}

		public RideNetworkPlayerSlot FindPlayer(string id) {
			var player = _allPlayers.FirstOrDefault(p => p.playerId == id);

			if (player == null) {
				Debug.LogWarning("Unknown player id: " + id);
			}

			return player;
		}

		public RideNetworkPlayerSlot FindPlayer(int ridePlayerId) {
			var player = _allPlayers.FirstOrDefault(p => p.GetPlayerRideId() == ridePlayerId);

			if (player == null) {
				Debug.LogWarning("Unknown ride player id: " + ridePlayerId);
			}

			return player;
		}

		/// <summary>
		/// The sender's timestamp is stored as readyAt, which drives the forced-start timeout.
		/// </summary>
		private void OnPlayerReadyEvent(NetworkEventData eventData) {
			var player = FindPlayer(eventData.senderId);

			if (player != null) {
				player.stateData.ready = true;
				player.readyAt = eventData.sendedAt;
				CheckStartRide();
			}
		}

		/// <summary>
		/// Only the master decides. Disconnected other players are left out, so a dropped player
		/// cannot block the start. The event may be resent on later checks until isRideStarted
		/// becomes true.
		/// </summary>
		public void CheckStartRide() {
			if (isRideStarted)
				return;

			if (isMaster) {
				var allPlayersReady = _allPlayers.Where(p => p.isMe || (p.IsOtherPlayer() && p.connected)).All(p => p.stateData.ready);

				// Master start ride when all player ready
				if (allPlayersReady) {
					_networkService.SendCustomEvent(OnStartRideEvent, localPlayer.GetPlayerRideId());
				}
			}
		}

		/// <summary>
		/// Each client waits until its timer reaches the shared startTime. isRideStarted is checked
		/// again because another start can happen during the wait.
		/// </summary>
		private void OnStartRideEvent(NetworkEventData eventData) {
			if (isRideStarted)
				return;

			var startTime = eventData.sendedAt + preStartDelay;

			this.WaitWhile(r => r.timer < startTime,
				() => {
					if (!isRideStarted)
						StartRide(startTime);
				});
		}

		private void OnPlayerDieEvent(NetworkEventData eventData) {
			var player = FindPlayer(eventData.senderId);

			if (player != null) {
				CrashPlayer(player, eventData.sendedAt);
			}
		}

		private void OnPlayerFinishedEvent(NetworkEventData eventData) {
			var player = FindPlayer(eventData.senderId);

			if (player != null) {
				PlayerFinished(player, eventData.sendedAt);
				CheckPlayerRideTime(player);
			}
		}

		/// <summary>
		/// Every room change re-checks connections and then the start condition, since a departure
		/// can leave all remaining players ready.
		/// </summary>
		private void OnRoomPlayerConnected(RoomPlayer roomPlayer) {
			CheckNetworkPlayers();
			CheckStartRide();
		}

		private void OnRoomPlayerDisconnected(RoomPlayer roomPlayer) {
			CheckNetworkPlayers();
			CheckStartRide();
		}

		private void OnLeftRoom() {
			CheckNetworkPlayers();
			CheckStartRide();
		}

		private void OnMasterChanged() {
			CheckNetworkPlayers();
			CheckStartRide();
		}

		/// <summary>
		/// The master slot is found by matching the Photon master client's name against slot player
		/// ids.
		/// </summary>
		private RideNetworkPlayerSlot GetMasterPlayer() {
			var master = PhotonNetwork.masterClient;
			return master != null ? FindPlayer(master.name) : null;
		}

		/// <summary>
		/// After the local slot is ready, each frame takes the latest readyAt among ready humans.
		/// If the last player was ready at 50 with a wait of 5, ForceStart(55) runs once the timer
		/// reaches 55. A later ready event pushes this deadline back.
		/// </summary>
		private IEnumerator C_WaitForPlayers() {
			while (!localPlayer.stateData.ready) {
				yield return 0;
			}

			var timeout = false;

			while (!isRideStarted && !timeout) {
				yield return 0;

				var lastPlayer = _allPlayers.Where(p => !p.isBot && p.stateData.ready).MaxElementOrDefault(p => p.readyAt);

				if (lastPlayer == null) {
					continue;
				}

				var endWaitTime = lastPlayer.readyAt + maxTimeToWaitPlayersReady;

				if (timer >= endWaitTime) {
					ForceStart(endWaitTime);
					timeout = true;
				}
			}
		}

		/// <summary>
		/// The master kicks every connected slot that is present in the room but not ready. A
		/// non-master disconnects when the master's slot is unknown or not ready. Neither branch
		/// starts the ride itself.
		/// </summary>
		private void ForceStart(double time) {
			Debug.Log("Force start at: " + time);

			var room = GameRoom.instance;

			if (isMaster && room != null) {
				foreach (var player in _allPlayers) {
					var roomPlayer = room.players.FirstOrDefault(p => p.userName == player.playerId);

					if (roomPlayer != null && player.connected && !player.stateData.ready) {
						Debug.Log("Kick player with lags: " + player.playerId);
						room.KickPlayer(roomPlayer);
					}
				}
			} else if (room != null) {
				var master = GetMasterPlayer();

				if (master == null || !master.stateData.ready) {
					Debug.Log("Master have lags; Disconnect from photon");
					_networkService.DisconnectFromNetwork();
				}
			}
		}

		/// <summary>
		/// A slot counts as connected when a room player's userName equals its playerId. A missing
		/// player is forced ready with |=, and a slot that is already ready stays ready.
		/// </summary>
		private void CheckNetworkPlayers() {
			var room = GameRoom.instance;
			var roomPlayers = room != null ? room.players.ToArray() : ArrayUtils.EmptyArray<RoomPlayer>();

			foreach (var player in _allPlayers) {
				if (player.IsOtherPlayer()) {
					var connected = roomPlayers.Any(p => p.userName == player.playerId);

					player.connected = connected;
					player.stateData.ready |= !connected;
				}
			}

			PlayersChanged();
		}

		/// <summary>
		/// During a tutorial level, the next tutorial level starts instead of the usual exit.
		/// </summary>
		protected override void OnExit(RideExitTargetInfo exitTarget) {
			var tutorial = AppModules.GetInstance<Tutorial>();

			if (tutorial.currentTutorialLevel == null) {
				base.OnExit(exitTarget);
			} else {
				tutorial.StartNextTutorialLevel();
			}
		}

		/// <summary>
		/// The loading screen is shown before disconnecting, so the teardown stays hidden.
		/// </summary>
		protected override IEnumerator C_ScenePreHide(GameSceneInfo sceneInfo) {
			yield return ShowLoadingScreen(sceneInfo);

			yield return _networkService.DisconnectFromNetwork();
		}

		/// <summary>
		/// Runs the exit target, then reloads the server profile and clears the matchmaking ride
		/// before the loading screen is removed.
		/// </summary>
		protected override IEnumerator C_ScenePreReady(GameSceneInfo sceneInfo, RideExitTargetInfo exitTarget) {
			yield return InvokeExitTarget(exitTarget);

			AppModules.GetInstance<ServerProfile>().ReloadProfile();
			AppModules.GetInstance<ServerMatchmaking>().ClearRide();

			yield return HideLoadingScreen(sceneInfo);
		}
	}
}
