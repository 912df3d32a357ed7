/*
 * Shows which of three roots (connected, connecting, disconnected) matches the network state. A
 * coroutine polls GameNetwork every frame while the view is shown and keeps exactly one root
 * active. A button handler can start a connection.
 */
using UnityEngine;
using System.Collections;
using Vellatix.Photon;

namespace Vellatix.Dirt
{
	public class GUIViewConnectionState : GUIView
	{
		#region Fields

		[SerializeField]
		private GameObject _connectedRoot;

		[SerializeField]
		private GameObject _connectingRoot;
		
		[SerializeField]
		private GameObject _disconnectedRoot;
			
		#endregion

		#region Overrides

		protected override void OnShow ()
		{
			// Polling runs only between OnShow and OnHide, so the roots are not updated while the
			// view is hidden.
			this.StartCoroutine(C_UpdateState);
		}

		protected override void OnHide ()
		{
			this.StopCoroutine(C_UpdateState);
		}

		#endregion

		#region Behaviour - Corutines

		private IEnumerator C_UpdateState()
		{
			while (true)
			{
				var inLobby = GameNetwork.instance.inLobby;
				var inPhoton = GameNetwork.instance.photonConnected;
				var connectingToPhoton = GameNetwork.instance.Connecting();

				var connected = false;
				var connecting = false;
				var disconnected = false;

				// Order sets priority: being in the lobby counts as connected even if Photon also
				// reports a connection in progress. A Photon connection without the lobby still
				// counts as connecting.
				if (inLobby)
				{
					connected = true;
				}
				else
				if (inPhoton == true ||
					connectingToPhoton == true)
				{
					connecting = true;
				}
				else
				{
					disconnected = true;
				}

				GameObjectUtils.ChangeActive(_connectedRoot, connected);	
				GameObjectUtils.ChangeActive(_connectingRoot, connecting);
				GameObjectUtils.ChangeActive(_disconnectedRoot, disconnected);

				yield return 0;
			}
		}

		#endregion

		#region GUI

		public void G_Connect()
		{
			// The callback only logs the result; the polling loop picks up the resulting state on
			// a later frame.
			GameNetwork.instance.Connect(r =>
			{
				Debug.Log("Connect on gui button: " + r);
			});
		}

		#endregion
	}	
}
