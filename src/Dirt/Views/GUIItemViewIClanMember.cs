/*
 * Item view for one clan member that shows online state, role and user data, with an action to
 * kick the member through Clans.
 */
using Vellatix.Server;
using Vellatix.DBHandlers;
using Vellatix.Json;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewIClanMember : GUIItemView {
        public IClanMember clanMember { get { return this.GetItem<IClanMember>(); } }

        public string userId { get { return clanMember.id; } }
        public bool online { get { return AppModules.GetInstance<ClanChat>().IsMemberOnline(userId); } }
        public bool isLocalPlayer { get { return userId == AppModules.GetInstance<ServerProfile>().serverId; } }
        public IUserData userData { get {
            // Uses the user data attached to the member first, which for the local player is the
            // live local instance. Otherwise it asks UserDataCache, which can return null.
            return clanMember.userData ?? AppModules.GetInstance<UserDataCache>().GetData(userId, true);
        } }
        public ClanMemberRoleCode role { get { return clanMember.role; } }
        public bool hasUserData { get { return userData != null; } }

        public void KickMember() {
            AppModules.GetInstance<Clans>().KickClanMember(userId);
        }

        /// <summary>
        /// Refreshes on user cache changes, online status changes and current clan data changes, so
        /// the shown role and presence update without rebinding.
        /// </summary>
        void OnEnable() {
            UserDataCache.dataChanged += OnBehaviourUpdated;
            ClanChat.onlineChanged += OnBehaviourUpdated;
            Clans.currentClanDataChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            UserDataCache.dataChanged -= OnBehaviourUpdated;
            ClanChat.onlineChanged -= OnBehaviourUpdated;
            Clans.currentClanDataChanged -= OnBehaviourUpdated;
        }
    }
}
