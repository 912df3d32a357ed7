/*
 * Lets the user report another ride player and attach a comment through the ride's
 * RideReportsModule. The module is fetched on enable, and all state is stored there rather than in
 * the view.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRidePlayerReport : GUIItemView
	{
		/// <summary>
		/// Looked up each time the view is enabled, and read by every property and by Report.
		/// </summary>
		private RideReportsModule _module;

		#region Properties

		public IRidePlayer player
		{
			get { return GetItem<IRidePlayer>(); }
		}

		public RideReportsModule module
		{
			get { return _module; }
		}

		public bool reported
		{
			get { return module.PlayerReported(player); }
		}

		public string comment
		{
			get { return module.GetComment(player); }
			// Writes the comment to the module and then refreshes, so hasComment and bound fields
			// pick up the new text.
			set
			{
				module.SetComment(player, value);
				OnBehaviourUpdated();
			}
		}

		public bool hasComment
		{
			get { return !string.IsNullOrEmpty(comment); }
		}

		#endregion

		#region Behaviour

		private void OnEnable()
		{
			_module = Ride.GetModule<RideReportsModule>();
		}

		#endregion

		#region GUI

		public void Report()
		{
			module.ReportPlayer(player);
		}

		#endregion
	}
}
