using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A shown form: its views and its show/hide effects (the GUIFormEffect components under it).
	/// </summary>
	public abstract class GUIFormBase : GUIGroupViews
	{
		public abstract GUIFormInfo formInfo { get; }

		public void Close()
		{
			CloseWithOptions(ShowOptions.None);
		}

		public abstract void CloseWithOptions(ShowOptions options);

		/// <summary>
		/// Null or empty args are not passed on, so views keep their old params. The views of a
		/// list's items get their item from the list, not the args.
		/// </summary>
		public void SetViewsParams(object[] args)
		{
			if (args != null && args.Length > 0)
			{
				SendMessageToViews(v =>
				{
					if (v.GetComponentInParent<GUIListItem>() == null)
					{
						v.OnParams(args);
					}
				});
			}
		}

		public void ShowViews()
		{
			SendMessageToViews(v => v.Show());
		}

		public void HideViews()
		{
			SendMessageToViews(v => v.Hide());
		}

		public void RefreshViews()
		{
			SendMessageToViews(v => v.Refresh());
		}

		public Coroutine ShowEffects()
		{
			return PlayEffects(true);
		}

		public Coroutine HideEffects()
		{
			return PlayEffects(false);
		}

		public void ShowEffectsImmediate()
		{
			SetEffects(true);
		}

		public void HideEffectsImmediate()
		{
			SetEffects(false);
		}

		List<GUIEffect> GetEffects()
		{
			var result = new List<GUIEffect>();
			foreach (var formEffect in GetComponentsInChildren<GUIFormEffect>(true))
			{
				if (formEffect.GetComponentInParent<GUIFormBase>() == this && formEffect.effect != null)
				{
					result.Add(formEffect.effect);
				}
			}
			return result;
		}

		void SetEffects(bool forward)
		{
			foreach (var effect in GetEffects())
			{
				effect.SetProgress(forward, 1);
			}
		}

		Coroutine PlayEffects(bool forward)
		{
			var effects = GetEffects();
			if (effects.Count == 0 || !gameObject.activeInHierarchy)
			{
				SetEffects(forward);
				return null;
			}
			return StartCoroutine(C_PlayEffects(effects, forward));
		}

		IEnumerator C_PlayEffects(List<GUIEffect> effects, bool forward)
		{
			var plays = new List<Coroutine>();
			foreach (var effect in effects)
			{
				plays.Add(effect.Play(forward));
			}
			foreach (var play in plays)
			{
				if (play != null)
				{
					yield return play;
				}
			}
		}
	}
}
