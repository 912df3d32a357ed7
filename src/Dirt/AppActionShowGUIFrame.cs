/*
 * Force-shows a GUI frame unless it is already the current frame, and counts as executed only
 * while that frame's state is Showing.
 */
using Vellatix.Composition;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class AppActionShowGUIFrame : AppAction
	{
		public GUIFrameInfo frameInfo;

		public override bool executed
		{
			get
			{
				var state = GUIFrames.instance.GetState(frameInfo);
				return state == GUIModuleState.Showing;
			}
		}

		protected override void OnStartAction()
		{ 
			var module = GUIFrames.instance;
			if (module.GetCurrentFrameInfo() == frameInfo)
				return;
			module.Show(frameInfo, ShowOptions.Force);
		}
	}
}
