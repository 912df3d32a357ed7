/*
 * Invokes the configured enable or disable message delegates when the component's activity is set
 * to a new value.
 */
using UnityEngine;

namespace Vellatix
{
	[AddComponentMenu("GUI Active Component/Message")]
	public class GUIActiveMessage : GUIActiveComponent
	{
		[SerializeField]
		MessageDelegate[] _enableMesages;
		[SerializeField]
		MessageDelegate[] _disableMesages;

		protected override void UpdateActive(bool active)
		{
			if (active)
				_enableMesages.Invoke();
			else
				_disableMesages.Invoke();
		}
	}
}
