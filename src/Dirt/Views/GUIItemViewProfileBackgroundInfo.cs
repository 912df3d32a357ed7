/*
 * Shows a profile background item, marks it equipped when it matches the profile's current
 * background, and asks the server profile to switch to it.
 */
namespace Vellatix.Dirt.Views {
    public class GUIItemViewProfileBackgroundInfo : GUIDBItemView {

        public ProfileBackgroundInfo info {
            get { return GetItem<ProfileBackgroundInfo>(); }
        }

        public bool equipped {
            get { return Profile.instance.profileBackgroundInfo == info; }
        }

        public void Equip() {
            AppModules.GetInstance<ServerProfile>().ChangeUserBackground(info);
        }
    }
}
