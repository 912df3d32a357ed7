/*
 * Exposes the current profile's user name for binding in the view.
 */
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt {

    public class GUIViewProfileUserName : GUIView {

        public string userName {
            get { return Profile.instance.userName; }
        }

    }
}
