/*
 * Base for components switched through componentActive. The value reads false until it is first
 * set, and effective changes are passed to UpdateActive.
 */
using UnityEngine;

namespace Vellatix
{
	public abstract class GUIActiveComponent : MonoBehaviour
	{
		bool? _componentActive;

		public bool componentActive
		{
			get { return _componentActive.HasValue ? _componentActive.Value : defaultActive; }

			set
			{
				// A repeated value is skipped only while CheckActive confirms that state has been
				// reached, so an unfinished transition is applied again.
				if (_componentActive.HasValue && _componentActive.Value == value && CheckActive(value))
					return;

				_componentActive = value;
				UpdateActive(_componentActive.Value);
			}
		}

		protected bool defaultActive{ get { return false; } }
		
		protected abstract void UpdateActive(bool active);
		protected virtual bool CheckActive(bool active) { return true; }

		public void Clear()
		{
			_componentActive = null;
		}
	}
}
