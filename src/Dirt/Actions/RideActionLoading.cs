/*
 * Shows or hides the ride's loading module when the action starts. If both flags are set, show
 * wins; nothing happens if neither flag is set or the module is missing.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.Dirt.Actions;

namespace Vellatix.Dirt.Actions
{
	public class RideActionLoading : AppAction
	{
		public bool show;
		public bool hide;

		protected override void OnStartAction()
		{
			var loading = Ride.instance.GetComponentInChildren<RideLoading>();
			if (loading == null)
			{
				this.LogWarning("No loading module");
				return;
			}

			if (show)
			{
				loading.Show();
			}
			else if (hide)
			{
				loading.Hide();
			}
		}
	}
}
