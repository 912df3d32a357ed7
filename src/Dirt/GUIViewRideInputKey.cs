/*
 * Turns an on-screen button into a ride input key whose value is 1 while pressed and 0 otherwise.
 * The key is registered with RideInput only while enabled.
 */
using UnityEngine;
using Vellatix;
using Vellatix.Dirt;
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
	public class GUIViewRideInputKey : GUIView, IRideInputKey
	{
		public RideInputKeyInfo keyInfo;
		public GUIHoldButton button;

		private bool _clicked = false;

		#region IRideInputKey

		RideInputKeyInfo IRideInputKey.info
		{
			get { return keyInfo; }
		}

		float IRideInputKey.value
		{
			get { return pressed ? 1f : 0f; }
		}

		/// <summary>
		/// A Click is one-shot: the first read after it returns true and clears the flag. Any
		/// reader of pressed, not only the input system, consumes it. Without a click, the hold
		/// button's state is used, and a missing button counts as not pressed.
		/// </summary>
		public bool pressed
		{
			get
			{ 
				if (_clicked)
				{
					_clicked = false;
					return true;
				}				
				return button != null && button.pressed;
			}
		}

		public void Click()
		{
			_clicked = true;
		}

		#endregion

		private void OnEnable()
		{
			RideInput.AddInputKey(this);
		}

		private void OnDisable()
		{
			RideInput.RemoveInputKet(this);
		}
	}
}
