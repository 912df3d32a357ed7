/*
 * Base for scene parts with two states: Activate and Reset call the subclass hook only when the
 * state actually changes, so repeated calls do nothing.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class Mechanism : MonoBehaviour 
	{
		private bool _isActivated;

		public void Activate()
		{
			if (!_isActivated)
			{
				OnActivate();
				_isActivated = true;
			}
		}

		public void Reset()
		{
			if (_isActivated)
			{
				OnReset();
				_isActivated = false;
			}
		}

		protected abstract void OnActivate();
		protected abstract void OnReset();
	}
}
