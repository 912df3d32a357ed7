/*
 * Shows the configured popup without forcing, passes the menu element as argument, and finishes
 * when the show coroutine completes.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowMenuUnlock : AppActionCoroutine
	{
		public GUIFrameMenuElementInfo target;

		public GUIPopupInfo popup;

		protected override IEnumerator C_Action()
		{
			yield return GUIPopups.instance.Show(popup, ShowOptions.None, target);
		}
	}
}
