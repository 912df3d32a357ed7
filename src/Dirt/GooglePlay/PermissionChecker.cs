/*
 * Asks the native plugin for write permission, renaming its GameObject so the plugin's callback
 * writePermissionGranted reaches it and marks the step done.
 */
using UnityEngine;

namespace Vellatix.Dirt.GooglePlay
{
	public class PermissionChecker : PlatformEnterPoint
	{
		private bool _done;

		public override bool done
		{
			get { return _done; }
		}

		protected override void OnInit()
		{
			gameObject.name = "__VellatixCommon";
			VellatixCommonWrapper.RequestWritePermission();
		}

		// called from VellatixCommon
		private void writePermissionGranted()
		{
			_done = true;
		}
	}
}
