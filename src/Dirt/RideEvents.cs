/*
 * Re-raises the ride's pre-start, start and finish events as static events that carry the info of
 * the level taken from server matchmaking. The level is read once in Awake, so listeners get the
 * info captured then. Subscriptions follow OnEnable and OnDisable, so a disabled component
 * forwards nothing.
 */
using System;

namespace Vellatix.Dirt
{
	using UnityEngine;

	public class RideEvents : MonoBehaviour
	{
		public static event Action<IPlayableInfo>	rideLevelPreStart;
		public static event Action<IPlayableInfo>	rideLevelStart;
		public static event Action<IPlayableInfo>	rideLevelFinish;

		IPlayableBaseEntry _levelEntry;
		IPlayableInfo _levelInfo;


		void Awake()
		{
			var serverMatchMaking = AppModules.GetInstance<ServerMatchmaking>();
			_levelEntry = serverMatchMaking.currentLevelEntry;
			_levelInfo = _levelEntry.SafeGet(e => e.info);
		}

		void OnEnable()
		{
			Ride.ridePreStart += OnRidePreStart;
			Ride.rideStart += OnRideStart;
			Ride.rideFinish += OnRideFinish;
		}

		void OnDisable()
		{
			Ride.ridePreStart -= OnRidePreStart;
			Ride.rideStart -= OnRideStart;
			Ride.rideFinish -= OnRideFinish;
		}

		void OnRidePreStart()
		{
			rideLevelPreStart.SafeInvoke(_levelInfo);
		}

		void OnRideStart()
		{
			rideLevelStart.SafeInvoke(_levelInfo);
		}

		void OnRideFinish()
		{
			rideLevelFinish.SafeInvoke(_levelInfo);
		}
	}
}
