/*
 * Plays the enable or disable GUIEffect when the component's activity changes. It jumps straight
 * to the end state when the effect's object is inactive in the hierarchy, or on the first change
 * if _immediateAtFirstTime is set.
 */
using UnityEngine;

namespace Vellatix
{
	[AddComponentMenu("GUI Active Component/Effect")]
	public class GUIActiveEffect : GUIActiveComponent
	{
		[SerializeField]
		GUIEffect _effectEnable;

		[SerializeField]
		GUIEffect _effectDisable;

		[SerializeField]
		bool _immediateAtFirstTime;

		bool _firstTime = true;

		void UpdateEffect(GUIEffect effect, bool forward)
		{
			// _firstTime is cleared on the first call even when the chosen effect is null.
			bool immediate = _firstTime && _immediateAtFirstTime;
			_firstTime = false;

			if (effect == null)
				return;

			if (immediate || !effect.gameObject.activeInHierarchy)
				effect.SetProgress(forward, 1);
			else
				effect.Play(forward);
		}

		protected override void UpdateActive(bool active)
		{
			UpdateEffect(active ? _effectEnable : _effectDisable, active);
		}

		protected override bool CheckActive(bool active)
		{
			if (active)
				return _effectEnable == null || _effectEnable.progress >= 1;
			else
				return _effectDisable == null || _effectDisable.progress <= 0;
		}
	}
}
