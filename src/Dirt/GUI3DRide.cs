/*
 * Puts one marker, cloned from the prefab and parented under this object, on each ride player, and
 * uses the dictionary so that a player never gets a second one. Start covers the players already
 * in the ride. The respawn event adds players who come later, and AddPlayer ignores a repeat. When
 * the ride's pre-start event fires and this object's start frame is not showing, the GUI goes back
 * to that frame at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUI3DRide : MonoBehaviour
	{
		[SerializeField]
		private GameObject _playerPrefab;

		private readonly Dictionary<IRidePlayer, GameObject> _players = new Dictionary<IRidePlayer, GameObject>();

		private void Start()
		{
			foreach (IRidePlayer ridePlayer in Ride.instance.players)
			{
				AddPlayer(ridePlayer);
			}
		}

		private void OnEnable()
		{
			Ride.ridePreStart += OnRideStartWait;
			Ride.playerRespawn += OnPlayerRespawn;
		}

		private void OnDisable()
		{
			Ride.ridePreStart -= OnRideStartWait;
			Ride.playerRespawn -= OnPlayerRespawn;
		}

		private void OnRideStartWait()
		{
			GUIFrameInfo frameInfo = base.GetComponent<GUIStartFrame>().frameInfo;
			if (!GUIFrames.instance.IsShowed(frameInfo))
			{
				GUIFrames.instance.Back(frameInfo, ShowOptions.ForceImmediate);
			}
		}

		private void OnPlayerRespawn(IRidePlayer ridePlayer)
		{
			AddPlayer(ridePlayer);
		}

		private bool AddPlayer(IRidePlayer ridePlayer)
		{
			if (_players.ContainsKey(ridePlayer))
			{
				return false;
			}
			GameObject marker = ObjectUtils.Clone(_playerPrefab);
			TransformUtils.ResetPRS(marker.transform, base.transform);
			// The player is set on every GUIItemView of the marker, so all of its view components
			// read the same player.
			foreach (GUIItemView itemView in marker.GetComponents<GUIItemView>())
			{
				itemView.item = ridePlayer;
			}
			_players.Add(ridePlayer, marker);
			return true;
		}
	}
}
