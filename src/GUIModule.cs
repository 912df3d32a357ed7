using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Shows and hides the forms of one info type; a form is an instance of its info's prefab,
	/// created under this object and destroyed when hidden. The static events are per info type.
	/// </summary>
	public abstract class GUIModule<TInfo> : MonoBehaviour where TInfo : GUIFormInfo
	{
		public class ShowData
		{
			public TInfo item;
			public ShowOptions options;
			public object[] args;

			public bool force
			{
				get { return (options & ShowOptions.Force) != 0; }
			}
		}

		public static event Action<TInfo> beforeShow;
		public static event Action<TInfo> beforeHide;
		public static event Action<TInfo> afterHide;

		static GUIModule<TInfo> _instance;

		readonly Dictionary<TInfo, GUIForm<TInfo>> _forms = new Dictionary<TInfo, GUIForm<TInfo>>();
		readonly Dictionary<TInfo, GUIModuleState> _states = new Dictionary<TInfo, GUIModuleState>();

		public static GUIModule<TInfo> instance
		{
			get { return _instance; }
		}

		protected IEnumerable<GUIForm<TInfo>> forms
		{
			get { return _forms.Values; }
		}

		protected virtual void Awake()
		{
			_instance = this;
		}

		protected virtual void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		/// <summary>
		/// The coroutine ends when the form is shown; it may be null when there is nothing to wait
		/// for.
		/// </summary>
		public Coroutine Show(TInfo info, ShowOptions options = ShowOptions.None, params object[] args)
		{
			if (info == null)
			{
				Debug.LogWarning("No form to show");
				return null;
			}

			RaiseBeforeShow(info);
			return StartShow(new ShowData { item = info, options = options, args = args });
		}

		public Coroutine Hide(TInfo info, ShowOptions options = ShowOptions.None)
		{
			if (info == null)
			{
				return null;
			}

			var handler = beforeHide;
			if (handler != null)
			{
				handler(info);
			}
			return StartHide(new ShowData { item = info, options = options });
		}

		protected virtual Coroutine StartShow(ShowData data)
		{
			var form = GetComponent(data.item) ?? CreateInstance<GUIForm<TInfo>>(data.item);
			form.SetViewsParams(data.args);
			return ShowInstance(form, data.options);
		}

		protected virtual Coroutine StartHide(ShowData data)
		{
			var form = GetComponent(data.item);
			return form != null && form.state != GUIModuleState.Hiding ? HideInstance(form, data.options) : null;
		}

		public GUIModuleState GetState(TInfo info)
		{
			GUIModuleState state;
			return info != null && _states.TryGetValue(info, out state) ? state : GUIModuleState.None;
		}

		/// <summary>
		/// True while showing and once shown; a hiding form no longer counts.
		/// </summary>
		public bool IsShowed(TInfo info)
		{
			var state = GetState(info);
			return state == GUIModuleState.Showing || state == GUIModuleState.Ready;
		}

		public bool IsHided(TInfo info)
		{
			return GetState(info) == GUIModuleState.None;
		}

		/// <summary>
		/// Whether some form is being shown or hidden.
		/// </summary>
		public bool InProcess()
		{
			foreach (var state in _states.Values)
			{
				if (state == GUIModuleState.Showing || state == GUIModuleState.Hiding)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The form of this info, or null while it is not created.
		/// </summary>
		public GUIForm<TInfo> GetComponent(TInfo info)
		{
			GUIForm<TInfo> form;
			return info != null && _forms.TryGetValue(info, out form) && form != null ? form : null;
		}

		protected T CreateInstance<T>(TInfo info) where T : GUIForm<TInfo>
		{
			var form = DBUtils.InstantiatePrefab<T>(info, transform);
			form.info = info;
			_forms[info] = form;
			return form;
		}

		protected void DestroyInstance(GUIForm<TInfo> form)
		{
			var info = form.info;
			form.state = GUIModuleState.None;
			if (info != null && GetComponent(info) == form)
			{
				_forms.Remove(info);
				_states.Remove(info);
			}
			Destroy(form.gameObject);
		}

		protected void SetState(TInfo info, GUIModuleState state)
		{
			if (state == GUIModuleState.None)
			{
				_states.Remove(info);
			}
			else
			{
				_states[info] = state;
			}

			var form = GetComponent(info);
			if (form != null)
			{
				form.state = state;
			}
		}

		protected void RaiseBeforeShow(TInfo info)
		{
			var handler = beforeShow;
			if (handler != null)
			{
				handler(info);
			}
		}

		/// <summary>
		/// Shows the views, then plays the show effects (skipped with ShowImmediate).
		/// </summary>
		protected Coroutine ShowInstance(GUIForm<TInfo> form, ShowOptions options)
		{
			SetState(form.info, GUIModuleState.Showing);
			form.ShowViews();

			if ((options & ShowOptions.ShowImmediate) != 0)
			{
				form.ShowEffectsImmediate();
				SetState(form.info, GUIModuleState.Ready);
				return null;
			}
			return StartCoroutine(C_Show(form));
		}

		IEnumerator C_Show(GUIForm<TInfo> form)
		{
			yield return form.ShowEffects();

			if (form != null && form.state == GUIModuleState.Showing)
			{
				SetState(form.info, GUIModuleState.Ready);
			}
		}

		/// <summary>
		/// Plays the hide effects (skipped with HideImmediate), then hides the views and destroys the
		/// form.
		/// </summary>
		protected Coroutine HideInstance(GUIForm<TInfo> form, ShowOptions options)
		{
			SetState(form.info, GUIModuleState.Hiding);

			if ((options & ShowOptions.HideImmediate) != 0)
			{
				form.HideEffectsImmediate();
				FinishHide(form);
				return null;
			}
			return StartCoroutine(C_Hide(form));
		}

		IEnumerator C_Hide(GUIForm<TInfo> form)
		{
			yield return form.HideEffects();

			if (form != null && form.state == GUIModuleState.Hiding)
			{
				FinishHide(form);
			}
		}

		protected void FinishHide(GUIForm<TInfo> form)
		{
			var info = form.info;
			form.HideViews();
			DestroyInstance(form);

			var handler = afterHide;
			if (handler != null)
			{
				handler(info);
			}
		}

		/// <summary>
		/// One coroutine that waits for both; null when neither runs.
		/// </summary>
		protected Coroutine WaitAll(Coroutine first, Coroutine second)
		{
			if (first == null || second == null)
			{
				return first ?? second;
			}
			return StartCoroutine(C_WaitAll(first, second));
		}

		IEnumerator C_WaitAll(Coroutine first, Coroutine second)
		{
			yield return first;
			yield return second;
		}
	}
}
