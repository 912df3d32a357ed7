using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Base of components that drive an effect (the one set, else the one on this object).
	/// </summary>
	public abstract class GUIEffectManager : MonoBehaviour
	{
		[SerializeField]
		GUIEffect _effect;

		public GUIEffect effect
		{
			get
			{
				if (_effect == null)
				{
					_effect = GetComponent<GUIEffect>();
				}
				return _effect;
			}
		}

		protected Coroutine PlayEffect(bool forward)
		{
			return effect != null ? effect.Play(forward) : null;
		}

		protected void StopEffect()
		{
			if (effect != null)
			{
				effect.Stop();
			}
		}
	}
}
