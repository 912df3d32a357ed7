/*
 * Module that spawns independent effect forms and plays them. Showing creates a form, passes in
 * arguments, shows its views and waits on its effects; removal goes through Hide(form), which
 * tears down and destroys the instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIIndependentEffects : GUIModule<GUIIndependentEffectInfo>
	{
		/// <summary>
		/// Casts the base module singleton to this type, so it assumes the registered instance is a
		/// GUIIndependentEffects.
		/// </summary>
		public static new GUIIndependentEffects instance
		{
			get
			{
				return (GUIIndependentEffects)GUIModule<GUIIndependentEffectInfo>.instance;
			}
		}

		public void Hide(GUIIndependentEffect form)
		{
			form.HideViews();
			form.HideEffectsImmediate();
			DestroyInstance(form);
		}

		protected override Coroutine StartShow(ShowData data)
		{
			return this.StartCoroutine(C_Show, data);
		}

        private IEnumerator C_Show(ShowData data)
        {
            var info = data.item;
            var args = data.args;
            var form = CreateInstance<GUIIndependentEffect>(info);
            // Parameters are set before ShowViews so the views show with their arguments already
            // applied.
            form.SetViewsParams(args);
            form.ShowViews();
            yield return form.ShowEffects();
        }

		/// <summary>
		/// Hiding through show data is not handled here; it only logs a warning and returns no
		/// coroutine.
		/// </summary>
		protected override Coroutine StartHide(ShowData data)
		{
			Debug.LogWarning("Doesn't support method");
			return null;
		}
	}
}
