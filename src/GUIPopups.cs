using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Shows popups over the frames, one form per popup, each over the ones already up (a popup opened
	/// from another's button shows over it). Showing a shown popup passes it the new args; one still
	/// hiding is opened again once it is gone.
	/// </summary>
	public class GUIPopups : GUIModule<GUIPopupInfo>
	{
		public static new GUIPopups instance
		{
			get { return GUIModule<GUIPopupInfo>.instance as GUIPopups; }
		}

		protected override Coroutine StartShow(ShowData data)
		{
			var info = data.item;
			var form = GetComponent(info);
			if (form != null && form.state != GUIModuleState.Hiding)
			{
				form.SetViewsParams(data.args);
				form.RefreshViews();
				return null;
			}

			if (data.force)
			{
				if (form != null)
				{
					FinishHide(form);
				}
				return Open(data);
			}

			if (form == null && GetState(info) == GUIModuleState.Showing)
			{
				// Already waiting for its turn.
				return null;
			}

			if (form == null)
			{
				return Open(data);
			}

			SetState(info, GUIModuleState.Showing);
			return StartCoroutine(C_OpenLater(data));
		}

		IEnumerator C_OpenLater(ShowData data)
		{
			var info = data.item;
			while (GetComponent(info) != null)
			{
				yield return null;
			}

			// Hidden while waiting.
			if (GetState(info) == GUIModuleState.None && GetComponent(info) == null)
			{
				yield break;
			}

			yield return Open(data);
		}

		Coroutine Open(ShowData data)
		{
			Debug.Log("Show popup " + data.item.name);
			var form = CreateInstance<GUIPopup>(data.item);
			form.SetViewsParams(data.args);
			return ShowInstance(form, data.options);
		}

		protected override Coroutine StartHide(ShowData data)
		{
			var form = GetComponent(data.item);
			if (form == null)
			{
				// A popup still waiting for its turn is dropped.
				SetState(data.item, GUIModuleState.None);
				return null;
			}
			return form.state != GUIModuleState.Hiding ? HideInstance(form, data.options) : null;
		}

		/// <summary>
		/// The popups that are showing or shown.
		/// </summary>
		public GUIPopup[] GetCurrentPopups()
		{
			return GetCurrentPopups(s => s == GUIModuleState.Showing || s == GUIModuleState.Ready);
		}

		public GUIPopup[] GetCurrentPopups(Func<GUIModuleState, bool> filter)
		{
			var result = new List<GUIPopup>();
			foreach (var form in forms)
			{
				var popup = form as GUIPopup;
				if (popup != null && filter(popup.state))
				{
					result.Add(popup);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Every popup of the layer in the DB.
		/// </summary>
		public GUIPopupInfo[] GetPopups(GUILayerInfo layer)
		{
			var result = new List<GUIPopupInfo>();
			foreach (var info in DB.GetItems<GUIPopupInfo>())
			{
				if (info.layer == layer)
				{
					result.Add(info);
				}
			}
			return result.ToArray();
		}
	}
}
