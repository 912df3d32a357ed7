/*
 * List item for one slot on the ride loading screen, bound to a RideLoadingPlayer. It exposes the
 * slot's ride player and loading camera texture. When RideLoading reports that this slot has
 * received its player, it refreshes and raises gotPlayer.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewLoadingPlayer : GUIItemView
	{
		public event Action gotPlayer
		{
			add { OnGotPlayerEvent += value; }
			remove { OnGotPlayerEvent -= value; }
		}	private event Action OnGotPlayerEvent;

		#region Properties

		public RideLoadingPlayer loadingPlayer
		{
			get { return GetItem<RideLoadingPlayer>(); }
		}

		public IRidePlayer ridePlayer
		{
			get { return loadingPlayer.ridePlayer; }
		}

		public int index
		{
			// Shifts the stored index by one so the first slot shows as 1.
			get { return loadingPlayer.index + 1; }
		}

		public bool hasRidePlayer
		{
			get { return ridePlayer != null; }
		}

		public RideUnitLoading unitLoading
		{
			get { return loadingPlayer.unitLoading; }
		}

		public RenderTexture cameraTexture
		{
			get { return unitLoading.cameraTexture; }
		}

		#endregion

		#region Behaviour

		private void OnEnable()
		{
			RideLoading.gotRidePlayer += OnGotRidePlayer;
		}

		private void OnDisable()
		{
			RideLoading.gotRidePlayer -= OnGotRidePlayer;
		}

		/// <summary>
		/// The loading event fires for every slot, so the comparison keeps other items from
		/// reacting. The refresh runs before gotPlayer, so listeners see the updated view.
		/// </summary>
		private void OnGotRidePlayer(RideLoadingPlayer player)
		{
			if (loadingPlayer == player)
			{
				OnBehaviourUpdated();
				
				CommonUtils.SafeInvoke(OnGotPlayerEvent);
			}
		}

		#endregion
	}
}
