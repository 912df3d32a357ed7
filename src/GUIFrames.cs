using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix
{
	/// <summary>
	/// Shows one frame at a time. Showing a frame puts it on the back stack over the current one,
	/// whose form is destroyed after its views saved their data; hiding the current frame goes
	/// back to the one below, which is created again with its args and saved data.
	/// </summary>
	public class GUIFrames : GUIModule<GUIFrameInfo>
	{
		class Entry
		{
			public GUIFrameInfo info;
			public object[] args;
			public Hash data;
		}

		/// <summary>
		/// Raised for each frame that is left by going back, the top one first.
		/// </summary>
		public static event Action<GUIFormInfo> beforeBack;

		readonly List<Entry> _stack = new List<Entry>();

		public static new GUIFrames instance
		{
			get { return GUIModule<GUIFrameInfo>.instance as GUIFrames; }
		}

		Entry current
		{
			get { return _stack.Count > 0 ? _stack[_stack.Count - 1] : null; }
		}

		public GUIFrameInfo GetCurrentFrameInfo()
		{
			return current != null ? current.info : null;
		}

		public GUIFrameInfo GetPreviousFrameInfo()
		{
			return _stack.Count > 1 ? _stack[_stack.Count - 2].info : null;
		}

		public GUIFrame GetCurrentFrame()
		{
			return GetComponent(GetCurrentFrameInfo()) as GUIFrame;
		}

		public bool ContainsInStack(GUIFrameInfo info)
		{
			return _stack.Exists(e => e.info == info);
		}

		/// <summary>
		/// Without Force a show waits until no frame is being shown or hidden. A frame already in
		/// the stack is gone back to.
		/// </summary>
		protected override Coroutine StartShow(ShowData data)
		{
			if (GetCurrentFrameInfo() == data.item)
			{
				return null;
			}

			if (ContainsInStack(data.item))
			{
				return Back(data.item, data.options);
			}

			if (!data.force && InProcess())
			{
				return StartCoroutine(C_ShowLater(data));
			}

			return Push(data);
		}

		IEnumerator C_ShowLater(ShowData data)
		{
			while (InProcess())
			{
				yield return null;
			}

			data.options |= ShowOptions.Force;
			yield return StartShow(data);
		}

		Coroutine Push(ShowData data)
		{
			Coroutine hide = null;
			var top = current;
			if (top != null)
			{
				var form = GetComponent(top.info);
				if (form != null)
				{
					var saved = new Hash();
					form.SendMessageToViews(v => v.OnSaveData(saved));
					top.data = saved;
					hide = HideInstance(form, data.options);
				}
			}

			var entry = new Entry { info = data.item, args = data.args };
			_stack.Add(entry);
			return WaitAll(hide, Open(entry, data.options, false));
		}

		Coroutine Open(Entry entry, ShowOptions options, bool restored)
		{
			Debug.Log("Show frame " + entry.info.name);
			var form = CreateInstance<GUIFrame>(entry.info);
			if (restored)
			{
				form.SendMessageToViews(v =>
				{
					var frameView = v as GUIViewFrame;
					if (frameView != null)
					{
						frameView.OnRestore();
					}
				});
			}

			form.SetViewsParams(entry.args);
			if (restored && entry.data != null)
			{
				form.SendMessageToViews(v => v.OnLoadData(entry.data));
			}

			return ShowInstance(form, options);
		}

		/// <summary>
		/// Leaves the frames above info; the frame is shown again. A frame that is not in the stack
		/// replaces the whole stack.
		/// </summary>
		public Coroutine Back(GUIFrameInfo info, ShowOptions options = ShowOptions.None)
		{
			if (info == null)
			{
				return null;
			}

			bool inStack = ContainsInStack(info);
			if (inStack && GetCurrentFrameInfo() == info && GetComponent(info) != null)
			{
				return null;
			}

			Coroutine hide = null;
			while (current != null && current.info != info)
			{
				hide = Leave(options) ?? hide;
			}

			if (!inStack)
			{
				RaiseBeforeShow(info);
				_stack.Add(new Entry { info = info });
				return WaitAll(hide, Open(current, options, false));
			}

			RaiseBeforeShow(info);
			return WaitAll(hide, Open(current, options, true));
		}

		/// <summary>
		/// Hiding the current frame goes back one frame; a frame lower in the stack is only removed.
		/// The only frame stays, so back never leaves the screen without one.
		/// </summary>
		protected override Coroutine StartHide(ShowData data)
		{
			var info = data.item;
			if (!ContainsInStack(info))
			{
				return null;
			}

			if (GetCurrentFrameInfo() != info)
			{
				_stack.RemoveAll(e => e.info == info);
				return null;
			}

			var previous = GetPreviousFrameInfo();
			return previous != null ? Back(previous, data.options) : null;
		}

		Coroutine Leave(ShowOptions options)
		{
			var top = current;
			_stack.RemoveAt(_stack.Count - 1);

			var handler = beforeBack;
			if (handler != null)
			{
				handler(top.info);
			}

			var form = GetComponent(top.info);
			if (form == null || form.state == GUIModuleState.Hiding)
			{
				return null;
			}

			form.SendMessageToViews(v =>
			{
				var frameView = v as GUIViewFrame;
				if (frameView != null)
				{
					frameView.OnBack();
				}
			});
			return HideInstance(form, options);
		}
	}
}
