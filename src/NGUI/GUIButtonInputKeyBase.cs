using UnityEngine;

namespace Vellatix.NGUI
{
	/// <summary>
	/// Clicks the button on this object (NGUI's OnClick) in each frame CheckInput is true.
	/// </summary>
	public abstract class GUIButtonInputKeyBase : MonoBehaviour
	{
		protected abstract bool CheckInput();

		void Update()
		{
			if (CheckInput())
			{
				gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
