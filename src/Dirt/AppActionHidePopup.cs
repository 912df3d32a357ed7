/*
 * Asks the shared popup manager to hide one popup on start, and reports executed only while
 * waitForHiding is set and that popup is Hiding.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class AppActionHidePopup : AppAction {
		public GUIPopupInfo popupInfo;
		public bool waitForHiding;

		public override bool executed {
			get {
        var state = GUIPopups.instance.GetState(popupInfo);
				return waitForHiding && state == GUIModuleState.Hiding;
			}
		}

		protected override void OnStartAction() {
			GUIPopups.instance.Hide(popupInfo);
		}
	}
}
