/*
 * Shows an avatar item, marks it equipped when it matches the profile's current avatar, and asks
 * the server profile to switch to it.
 */
using Vellatix.Dirt.Views;

namespace Vellatix.Dirt.Views {

    public class GUIItemViewAvatarInfo : GUIDBItemView {

        public AvatarInfo info {
            get { return GetItem<AvatarInfo>(); }
        }

        public bool equipped {
            get { return Profile.instance.userAvatarInfo == info; }
        }

        public void Equip() {
            AppModules.GetInstance<ServerProfile>().ChangeUserAvatar(info);
        }
    }
}
