/*
 * This coroutine action brings a GUI frame to the top of the frame stack. It finishes at once if
 * the frame is already current, and shows the frame forcibly with the root action's args if the
 * frame is not in the stack. If the frame is already in the stack, the action unwinds the stack
 * back down to it.
 */
#region Using Directives

using System.Collections;
using UnityEngine;

#endregion

namespace Vellatix.Dirt.Actions
{
    public class AppActionShowGUIFrame : AppActionCoroutine
    {
        #region Public & Protected Members

        [NotNullField]
        public GUIFrameInfo frameInfo;

        #endregion

        #region AppActionCoroutine

        protected override IEnumerator C_Action()
        {
            var gui = GUIFrames.instance;

            if (gui.GetCurrentFrameInfo() == frameInfo)
            {
                yield break;
            }

            if (!gui.ContainsInStack(frameInfo))
            {
                yield return gui.Show(frameInfo, ShowOptions.Force, root.args);
                yield break;
            }

            // we are going backwards, so show selected frame
            while (gui.GetPreviousFrameInfo() != frameInfo)
            {
                // Each frame above the one sitting directly over the target is hidden immediately.
                // Only the final hide, which uncovers the target, is awaited with its normal
                // forced transition.
                gui.Hide(gui.GetCurrentFrameInfo(), ShowOptions.ForceImmediate);
            }

            yield return gui.Hide(gui.GetCurrentFrameInfo(), ShowOptions.Force);
        }

        #endregion
    }
}
