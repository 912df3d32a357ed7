/*
 * Polls each frame and finishes once GUIGame no longer reports the target popup as showed, so it
 * ends at once if the popup is not showed.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionWaitPopupShowed : AppActionCoroutine
	{
		public GUIPopupInfo targetPopup;

		protected override IEnumerator C_Action()
		{
			GUIPopups gui = GUIPopups.instance;

			while (GUIGame.IsPopupShowed(targetPopup))
			{
				yield return 0;
			}
		}
	}
}
