/*
 * Reports whether GameNetwork is in a room or in the lobby for a room-finding panel. The network
 * instance is cached on each show. Cancelling is reported as unavailable, and the cancel handler
 * only refreshes the view.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Photon;

namespace Vellatix.Dirt
{
	public class GUIViewRideRoomFinderState : GUIView
	{
		/// <summary>
		/// Assigned in OnShow; the properties read it, so the view must be shown first.
		/// </summary>
		private GameNetwork _gameNetwork;

		#region Properties

		public bool inRoom
		{
			get { return _gameNetwork.inRoom; }
		}

		public bool inLobbby
		{
			get { return _gameNetwork.inLobby; }
		}

		public bool canCancel
		{
			get { return false; }
		}

		#endregion

		#region Overrides

		protected override void OnShow ()
		{
			_gameNetwork = GameNetwork.instance;
		}

		protected override void OnHide ()
		{
			
		}

		#endregion

		#region GUI

		public void G_Cancel()
		{
			OnBehaviourUpdated();
		}

		#endregion
	}
}
