/*
 * Drives the pre-ride loading display. Awake builds a fixed pool of player slots, each with its
 * own preview object and camera texture. The slots are refilled from the ride's player list
 * whenever ride units are created. A slot whose player changes gets new data and raises a gain or
 * loss event, and if the screen is already showing it is shown and animated at once. Show and Hide
 * toggle every slot's preview, and the first refill after Clear also raises loadingInitialized.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
	using UnityEngine;

	public class RideLoading : MonoBehaviour
	{
		public static event Action		loadingInitialized;
		public static event Action		playersChanged;

		public static event Action		rideLoadingShowed;
		public static event Action		rideLoadingHided;
		public static event Action<RideLoadingPlayer>	gotRidePlayer;
		public static event Action<RideLoadingPlayer>	loseRidePlayer;

		public RenderTexture[]		cameraTextures;
		public GameObject	playerPrefab;
		public Transform	playersRoot;

		public GameObject uiRoot;

		public int maxPlayers = 4;
		public Vector3 distanceBetween;

		List<RideLoadingPlayer> _players = new List<RideLoadingPlayer>();

		public ReadOnlyCollection<RideLoadingPlayer> players { get { return _players.AsReadOnly(); } }

		bool _showed;
		bool _initialized;

		void Awake()
		{
			for (int i = 0; i < maxPlayers; i++)
			{
				var player = new RideLoadingPlayer();
				_players.Add(player);

				var playerObject = playerPrefab.Clone();
				playerObject.transform.ResetPRS(playersRoot);
				// Slots are spaced by index; for example, the slot with i = 2 sits at twice
				// distanceBetween from the root.
				playerObject.transform.localPosition = distanceBetween * i;
				player.unitLoading = playerObject.GetComponent<RideUnitLoading>();
				player.unitLoading.Init(cameraTextures.ElementAtOrDefault(i));
				player.unitLoading.Hide();
			}
		}

		void OnEnable()
		{
			Ride.unitsCreated += UpdatePlayers;
			Ride.rideReady += OnRideReady;
		}

		void OnDisable()
		{
			Ride.unitsCreated -= UpdatePlayers;
			Ride.rideReady -= OnRideReady;
		}

		public void Clear()
		{
			_initialized = false;
		}

		public void UpdatePlayers()
		{
			var ridePlayers = Ride.instance.players;
			for (int i = 0; i < _players.Count; i++)
			{
				var item = _players[i];
				var itemRidePlayer = item.ridePlayer;
				var newRidePlayer = ridePlayers.ElementAtOrDefault(i);
				var itemPlayerId = itemRidePlayer.SafeGet(p => p.playerId);
				var newPlayerId = newRidePlayer.SafeGet(p => p.playerId);
				item.ridePlayer = newRidePlayer;
				// Comparing player ids means that refilling a slot with the same player fires no
				// events and redoes no preview.
				if (itemPlayerId != newPlayerId)
				{
					if (newRidePlayer != null)
					{
						item.unitLoading.SetPlayerData(newRidePlayer.playerData);
						gotRidePlayer.SafeInvoke(item);
					}
					else if (itemRidePlayer != null)
					{
						loseRidePlayer.SafeInvoke(item);
					}

					// While hidden, newly filled slots stay hidden until Show animates them.
					if (_showed && newRidePlayer != null)
					{
						item.unitLoading.Show();
						item.unitLoading.PlayUnitAnimation();
					}
				}
			}

			if (!_initialized)
			{
				_initialized = true;
				loadingInitialized.SafeInvoke();
			}

			// Raised after every refill, even when no slot changed.
			playersChanged.SafeInvoke();
		}

		void OnRideReady()
		{
		}

		public void Show()
		{
			rideLoadingShowed.SafeInvoke();
			_players.ForEach(p => p.unitLoading.Show());
			_players
				.Where(p => p.ridePlayer != null)
				.ForEach(p => p.unitLoading.PlayUnitAnimation());
			_showed = true;
		}

		public void Hide()
		{
			_players.ForEach(p => p.unitLoading.Hide());
			_showed = false;
			rideLoadingHided.SafeInvoke();
		}
	}
}
