/*
 * Sets each child object's active state to match the component's activity.
 */
using UnityEngine;

namespace Vellatix
{
	[AddComponentMenu("GUI Active Component/Children active")]
	public class GUIActiveRootChildren : GUIActiveComponent
	{
		protected override void UpdateActive(bool active)
		{
			foreach (var child in transform.GetChildren())
				child.gameObject.ChangeActive(active);
		}
	}
}
