/*
 * View that hosts a local context prefab. The context is instantiated on first show under this
 * view, parented to this view's group, then given the stored arguments and shown. Arguments set
 * before that are kept and applied once the instance exists.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewLocalContext : GUIView
	{
		public GUILocalContextInfo target;

		GUILocalContext _instance;
		object[] _contextArgs;

		public GUILocalContext instance
		{
			get
			{
				return _instance;
			}
		}

		protected override void OnShow()
		{
			// Created only once; later shows reuse the same instance.
			if(_instance == null)
			{
				_instance = target.InstantiatePrefab<GUILocalContext>(transform);
				_instance.parent = parent;
			}

			// Arguments are reapplied on every show; null or empty ones leave the views unchanged.
			_instance.SetViewsParams(_contextArgs);
			_instance.Show();
		}

		protected override void OnHide()
		{
			_instance.Hide();
		}

		public void SetContextParams(object[] args)
		{
			// Stored even before the instance exists, so the first show picks them up.
			this._contextArgs = args;
			if(_instance != null)
			{
				_instance.SetViewsParams(_contextArgs);
			}
		}
	}
}
