/*
 * Opens a menu frame through the game GUI module, first waiting frame by frame until the frames
 * module is no longer in process.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowMenu : AppActionCoroutine
	{
		public GUIFrameMenuElementInfo target;

		protected override IEnumerator C_Action()
		{
			var gui = GUIFrames.instance;
			//wait other active frames
			while (gui.InProcess())
				yield return 0;
			
			yield return AppModules.GetInstance<GUIGame>().ShowMenu(target.frameInfo, null);
		}
	}
}
