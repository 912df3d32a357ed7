/*
 * A form that closes by handing itself back to the GUIIndependentEffects module for teardown.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIIndependentEffect : GUIForm<GUIIndependentEffectInfo>
	{
		public override void CloseWithOptions(ShowOptions options)
		{
			// Options are ignored; the module hides views, stops effects immediately and destroys
			// this instance.
			GUIIndependentEffects.instance.Hide(this);
		}
	}
}
