using UnityEngine;

namespace Vellatix.NGUI
{
	/// <summary>
	/// Tells whether the widget is held down, from NGUI's OnPress.
	/// </summary>
	public class GUIHoldButton : MonoBehaviour
	{
		public bool pressed { get; private set; }

		void OnPress(bool isPressed)
		{
			pressed = isPressed;
		}

		void OnDisable()
		{
			pressed = false;
		}
	}
}
