/*
 * Hides the configured popup only if it is currently showed. With waitForHiding the action runs
 * until the hide coroutine from GUIPopups completes; otherwise it ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionHidePopup : AppActionCoroutine
	{
		public GUIPopupInfo popupInfo;

		public bool waitForHiding;

		protected override IEnumerator C_Action()
		{
			var popups = GUIPopups.instance;

			if (popups.IsShowed(popupInfo))
			{
				Coroutine coroutine = GUIPopups.instance.Hide(popupInfo);

				if (waitForHiding)
				{
					yield return coroutine;
				}
			}
		}
	}
}
