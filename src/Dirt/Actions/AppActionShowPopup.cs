/*
 * Force-shows a popup with the root action's args and then waits in stages: while the popup is
 * showing, while it stays showed, and while it is hiding, each stage enabled by its own flag.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowPopup : AppActionCoroutine
	{
		public GUIPopupInfo popupInfo;

		public bool waitForShowing;
		public bool waitForClose;
		public bool waitForHiding;

		protected override IEnumerator C_Action()
		{
			GUIPopups.instance.Show(popupInfo, ShowOptions.Force, root.args);

			GUIForm<GUIPopupInfo> popup = GUIPopups.instance.GetComponent(popupInfo);

			// waitForClose also waits out the showing phase, so the showed check starts only after
			// the popup has finished appearing.
			if (waitForShowing || waitForClose)
			{
				while (popup.showing)
				{
					yield return 0;
				}
			}

			if (waitForClose)
			{
				while (popup.showed)
				{
					yield return 0;
				}
			}

			if (waitForHiding)
			{
				while (popup.hiding)
				{
					yield return 0;
				}
			}
		}
	}
}
