/*
 * Starts rides against the game server. StartRide sends the owning module's start command with
 * item, bike and rider data, while two server messages fill in room data and the loading player
 * lists during the wait. On success it tells the caller, raises startRide and loads the ride
 * scene. On failure it hides the loading popup, clears all ride state and raises startRideFailed.
 * A non-null current level marks a ride in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class ServerMatchmaking : MonoBehaviour
	{
		public static event Action startRideFailed;
		public static event Action<IPlayableInfo> startRide;

        public GameServerCommandInfo stopCommandInfo;
        public GameServerMessageInfo startRideMessageInfo;
		public GameServerMessageInfo refreshRoomPlayersMessageInfo;

        private IPlayableBaseEntry _currentLevel;
        private RideSceneInfo _currentLevelScene;
        private RoomData _currentRoomData;
        private RoomLoadingData _loadingRoomData;

        public RoomData currentRoomData { get { return _currentRoomData; } }
		public RoomLoadingData loadingRoomData { get { return _loadingRoomData; } }

        public IPlayableBaseEntry currentLevelEntry { get { return _currentLevel; } }
        public RideSceneInfo currentLevelScene { get { return _currentLevelScene; } }
		
		public bool starting { get; private set; }

        private void OnEnable() 
        {
            // Receivers follow the enable state, so messages arriving while this component is
            // disabled are not handled here.
            GameServer.messageEvents.AddReceiver(startRideMessageInfo, OnStartRide);
			GameServer.messageEvents.AddReceiver(refreshRoomPlayersMessageInfo, OnRefreshRoomPlayers);
        }

        private void OnDisable() 
        {
            GameServer.messageEvents.RemoveReceiver(startRideMessageInfo, OnStartRide);
			GameServer.messageEvents.RemoveReceiver(refreshRoomPlayersMessageInfo, OnRefreshRoomPlayers);
        }

        /// <summary>
        /// A second call while a level is set fails at once with false unless force is true.
        /// </summary>
        public void StartRide(IPlayableBaseEntry entry, bool force, Action<bool> callback) 
        {
            // force skips only this guard; the new coroutine then overwrites the level, scene and
            // loading data.
            if (_currentLevel != null && !force) 
            {
                CommonUtils.SafeInvoke(callback, false);
                return;
            }

            StartCoroutine(C_StartRide(entry, callback));
        }

        private IEnumerator C_StartRide(IPlayableBaseEntry entry, Action<bool> callback) 
        {
			starting = true;
            // Level, scene and loading data are all set before the first yield, so message
            // handlers running while the command is pending find them in place.
            _currentLevel = entry;
            _currentLevelScene = _currentLevel.sceneInfo;

			var module = entry.info.GetModule();

			GUIPopups.instance.Show(_currentLevelScene.loadingPopup);

            // The command comes from the item's own module, not from this component.
            ServerCommand command = GameServer.instance.CreateCommand(module.startRideCommand);

			command.data.Set("item", entry.info.name);

			// Bike data goes to the server only for entries using the profile bike and rider;
			// rider data is always sent.
			if (entry.useProfileBikeAndRider) 
			{
				var bikes = AppModules.GetInstance<ProfileBikes>();
				var bikeEntry = bikes.GetBikeEntry(CurrentRide.bike);
				var bikeData = bikeEntry.CreateBikeData();
				command.data.Set("bikeData", bikeData);
			}

			var riders = AppModules.GetInstance<ProfileRiders>();
			var riderData = riders.CreateRiderData();

			command.data.Set("riderData", riderData);

            var localPlayerData = Profile.instance.ToRidePlayerData();

            if (CurrentRide.bike != null) 
            {
                localPlayerData.bikeData = AppModules.GetInstance<ProfileBikes>().GetBikeEntry(CurrentRide.bike).CreateBikeData();
            }

			// Empty arrays, so readers see no other players until OnStartRide or
			// OnRefreshRoomPlayers fills them.
			_loadingRoomData = new RoomLoadingData { 
                localPlayer = localPlayerData,
				users = new RidePlayerData[0],
				bots = new RidePlayerData[0],
			};

			yield return command.start();

			// The level becomes null if ClearRide ran during the wait; that case counts as failure
			// even when the server accepted.
			if (!ServerCommandUtils.GetResultFlag(command) || _currentLevel == null) 
			{
				// After ClearRide the scene field is null and OnRideStartFail cannot hide the
				// popup, so it is hidden here through the entry instead.
				if (_currentLevelScene == null)
					GUIPopups.instance.Hide(entry.sceneInfo.loadingPopup);
				OnRideStartFail();

				CommonUtils.SafeInvoke(callback, false);
				yield break;
			}

			starting = false;

			// The caller hears true before startRide listeners run and before the scene load
			// begins.
			CommonUtils.SafeInvoke(callback, true);
			CommonUtils.SafeInvoke(startRide, entry.info);

			Scenes.instance.LoadScene(_currentLevelScene, null, C_PreShow(), null);
		}

		private IEnumerator C_PreShow() 
		{
			var roomInfo = _currentLevel.info.GetModule().roomInfo;
			var ride = DBUtils.LoadPrefab<Ride>(roomInfo.rideInfo).Clone();

			yield return 0;
		}

		private void OnStartRide(GameServerMessage message) 
		{
            if (_currentLevel == null) 
            {
                Debug.LogWarning("Ride was canceled");
                return;
            }

			var roomData = message.data.CreateDecoding<RoomData>();

			roomData.levelEntry = _currentLevel;

			_currentRoomData = roomData;

            // The local player is matched by server id; if it is absent from users, the
            // profile-built data from C_StartRide stays.
            var myId = AppModules.GetInstance<ServerProfile>().serverId;
			var userData = LinqReplacement.FirstOrDefault(roomData.users, p => p.serverId == myId);

			if (userData != null) 
			{
				_loadingRoomData.localPlayer = userData;
			}

			_loadingRoomData.users = roomData.users;
			_loadingRoomData.bots = roomData.bots;
        }

        private void OnRideStartFail() 
        {
			starting = false;
			if (_currentLevelScene != null)
				GUIPopups.instance.Hide(_currentLevelScene.loadingPopup);

            // The popup is hidden and the ride cleared before startRideFailed is raised, so its
            // handlers see no ride in progress and may start another.
            GameNetworkHelper.instance.CheckDisconnection();
            ClearRide();

            CommonUtils.SafeInvoke(startRideFailed);
        }

        public void ClearRide() 
        {
            // Calling this while a start command is pending makes C_StartRide treat the result as
            // failure.
            _currentLevel = null;
            _currentLevelScene = null;
            _currentRoomData = null;
            _loadingRoomData = null;
        }

		private void OnRefreshRoomPlayers(GameServerMessage message) 
		{
			if (_currentLevel == null) 
			{
				Debug.LogWarning("Ride was canceled");
				return;
			}

			// Each refresh replaces users and bots and raises version by one, so a reader can
			// compare versions to notice new lists.
			_loadingRoomData.Decode(message.data);
			_loadingRoomData.version++;
		}
	}
}
