/*
 * When started, this action finds the first hangar main-menu point whose frame info equals the
 * configured frame and focuses the camera on it, or logs a warning if no point matches.
 */
#region Using Directives

using System.Linq;
using UnityEngine;

#endregion

namespace Vellatix.Dirt.Actions
{
    public class AppActionFocusOnMenuPoint : AppAction
    {
        #region Public & Protected Members

        [NotNullField]
        public GUIFrameInfo frameInfo;

        #endregion

        #region AppAction

        protected override void OnStartAction()
        {
            var menu = HangarMenu.instance;

            var target = menu.mainMenuPoints.FirstOrDefault(p => p.frameInfo == frameInfo);
            if (target == null)
            {
                this.LogWarningFormat("No hangar point for frame {0}", frameInfo);
                return;
            }

            target.UseCameraFocus();
        }

        #endregion
    }
}
