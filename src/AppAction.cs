using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// One step of an action tree (a prefab built by AppActions under an AppActionRoot). Init runs
	/// once before the first start; StartAction runs OnStartAction when canStart allows it, and
	/// executed stays true while the step is running.
	/// </summary>
	public abstract class AppAction : MonoBehaviour, IDebuggable
	{
		public DebugSettings debugSettings;

		AppActionRoot _root;
		bool _inited;

		DebugSettings IDebuggable.debugSettings
		{
			get { return debugSettings; }
		}

		public AppActionRoot root
		{
			get
			{
				if (_root == null)
				{
					_root = GetComponentInParent<AppActionRoot>();
				}
				return _root;
			}
		}

		public AppActionInfo info
		{
			get
			{
				var r = root;
				return r != null ? r.actionInfo : null;
			}
		}

		/// <summary>
		/// Names from the root down to this action, e.g. "Root/Queue/ShowPopup".
		/// </summary>
		public string path
		{
			get
			{
				var r = root;
				string result = name;
				for (var t = transform.parent; t != null && r != null && t != r.transform.parent; t = t.parent)
				{
					result = t.name + "/" + result;
				}
				return result;
			}
		}

		public virtual bool executed
		{
			get { return false; }
		}

		public virtual bool canStart
		{
			get { return true; }
		}

		/// <summary>
		/// Whether a start while still executing is allowed.
		/// </summary>
		public virtual bool canRestart
		{
			get { return true; }
		}

		protected virtual void Init()
		{
		}

		protected abstract void OnStartAction();

		internal void InitAction()
		{
			if (_inited)
			{
				return;
			}
			_inited = true;
			Init();
		}

		/// <summary>
		/// Whether the action may start now; an interactive (user-made) start that is refused is
		/// logged.
		/// </summary>
		public bool CheckStart(bool interactive)
		{
			InitAction();

			bool result = canStart && (!executed || canRestart);
			if (!result && interactive)
			{
				DebuggableUtils.LogFormat(this, "Action can't start: {0}", path);
			}
			return result;
		}

		/// <summary>
		/// Starts without checking canStart.
		/// </summary>
		public void ForseStart()
		{
			InitAction();
			DebuggableUtils.LogFormat(this, "Start action {0}", path);
			OnStartAction();
		}

		public void StartAction()
		{
			if (CheckStart(false))
			{
				ForseStart();
			}
		}
	}
}
