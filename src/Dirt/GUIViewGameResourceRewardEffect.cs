/*
 * View that places a currency reward effect at the on-screen point registered for the rewarded
 * resource. The reward data arrives as the first parameter.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewGameResourceRewardEffect : GUIView
	{
		public CurrencyRewardData rewardData
		{
			get;
			private set;
		}

		public override void OnParams(object[] args)
		{
			// Expects a non-empty array whose first element is CurrencyRewardData; otherwise the
			// cast or the index throws.
			rewardData = (CurrencyRewardData)args[0];
		}

		protected override void OnShow()
		{
			var info = rewardData.gameResource;
			var target = GUIViewGameResourcePoint.GetPoint(info);
			// When no point for this resource is currently shown, the effect keeps its position
			// and only logs a warning.
			if(target == null)
			{
				Debug.LogWarning("No target view");
				return;
			}

			// Position is built through Z from the target point's position and this transform's
			// own z value.
			transform.position = target.point.position.Z(transform.position.z);
		}
	}
}
