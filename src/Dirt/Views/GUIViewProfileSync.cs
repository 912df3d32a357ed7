/*
 * Drives profile sync by token. It shows this profile's token and the server time it has left,
 * holds the token of another profile to sync with, and forwards token requests and sync calls to
 * ProfileSync.
 */
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {
    public class GUIViewProfileSync : GUIView {

        public ProfileSync module {
            get { return AppModules.GetInstance<ProfileSync>(); }
        }

        public bool hasMyToken {
            // The token counts as valid while the server timer reports seconds left before its
            // finish time.
            get { return SyncTime.serverTimer.GetLeftSeconds(module.myTokenFinishedAt) > 0; }
        }

        public string myToken {
            get { return module.myToken; }
        }

        public float myTokenTimeLeft {
            get { return SyncTime.serverTimer.GetLeftSeconds(module.myTokenFinishedAt); }
        }

        public bool hasOtherToken {
            get { return !string.IsNullOrEmpty(otherToken); }
        }

        public string otherToken {
            get { return module.otherProfileToken; }
            // Setting the other profile's token also refreshes the view, so hasOtherToken updates
            // at once.
            set { module.otherProfileToken = value; OnBehaviourUpdated(); }
        }
        
        public void RefreshToken() {
            // Requests a new token only after the current one has run out.
            if (!hasMyToken) GetToken();
        }

        public void GetToken() {
            module.GetToken();
        }

        public void SyncWithOtherProfile() {
            module.SyncWithOherProfile();
        }
    }
}
