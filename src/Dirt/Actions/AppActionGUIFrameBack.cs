/*
 * Hides whichever GUI frame is current and waits on the hide; does nothing when no frame is
 * current.
 */
using System.Collections;
using Vellatix.Composition;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Actions
{
	public class AppActionGUIFrameBack : AppActionCoroutine
	{
		protected override IEnumerator C_Action()
		{
			var module = GUIFrames.instance;
			var currentFrame = module.GetCurrentFrameInfo();
			if (currentFrame != null)
				yield return module.Hide(currentFrame);
		}
	}
}
