/*
 * Handles a back press. The open popup that has a GUIBackPopup with the highest layer is handled
 * first: its back event is raised and then it is closed. With no such popup, the current frame is
 * closed instead.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix.Dirt {
    public class GUIBackFrameButton : MonoBehaviour {
        public void Back() {
            var popup = GUIPopups
                .instance
                .GetCurrentPopups()
                .SelectNotNull(p => p.GetComponent<GUIBackPopup>())
                .MaxElementOrDefault(p => p.layer);

            if(popup != null) {
                popup.Back();
                ClostForm(popup.GetComponent<GUIPopup>());
                return;
            }

            var frame = GUIFrames.instance.GetCurrentFrame();
            if(frame != null) {
                ClostForm(frame);
                return;
            }
        }

        private void ClostForm(GUIFormBase form) {
            var custom = form
                .views
                .SelectOfType<ICustomFrameBack>()
                .FirstOrDefault();

            // Only the first ICustomFrameBack view is asked. A true result means that view handled
            // back itself and the form stays open, while false or no such view closes it.
            if(custom == null || !custom.CustomBack()) { 
                form.Close();
            }
        }
    }
}
