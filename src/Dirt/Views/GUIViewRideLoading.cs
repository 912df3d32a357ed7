/*
 * Loading-screen view that lists the ride's loading slots and refreshes whenever RideLoading
 * reports that the players changed.
 */
using UnityEngine;
using Vellatix.Dirt.Views;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt.Views
{
	public class GUIViewRideLoading : GUIView
	{
		/// <summary>
		/// Found under the current ride in OnShow; players reads it, so the view must be shown
		/// before the list is used.
		/// </summary>
		private RideLoading _loading;
	
		#region Properties

		public ReadOnlyCollection<RideLoadingPlayer> players
		{
			get { return _loading.players; }
		}

		#endregion

		#region Behaviour

		private void OnEnable()
		{
			RideLoading.playersChanged += OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			RideLoading.playersChanged -= OnBehaviourUpdated;
		}

		protected override void OnShow ()
		{
			_loading = Ride.instance.GetComponentInChildren<RideLoading>();
		}

		#endregion
	}
}
