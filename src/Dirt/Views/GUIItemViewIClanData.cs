/*
 * Item view for a clan summary bound as IClanData. It can join the shown clan through Clans and
 * refreshes when the current clan or its data changes.
 */
using Vellatix.DBHandlers;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewIClanData : GUIItemView
    {
        public IClanData clanData { get { return this.GetItem<IClanData>(); } }

        public string id { get { return clanData.id; } }
        public string clanName { get { return clanData.name; } }
        public ClanLogoInfo clanLogo { get { return clanData.logo; } }
        public int memberCount { get { return clanData.memberCount; } }
        public int maxMemberCount { get { return clanData.maxMemberCount; } }
        /// <summary>
        /// With a maxMemberCount of 0, which is the decoded default, the clan reads as full even
        /// with no members. 20 of 20 counts as full; 19 of 20 does not.
        /// </summary>
        public bool isFullOfMembers { get { return memberCount >= maxMemberCount; } }
        public CountryInfo country { get { return clanData.country; } }
        public int rating { get { return clanData.rating; } }
        public int ratingRestriction { get { return clanData.ratingRestriction; } }

        /// <summary>
        /// True only when this clan's id equals the player's non-empty current clan id.
        /// </summary>
        public bool isCurrentClan { get { return clanData.IsLocalClan(); } }

        public void JoinClan() {
            AppModules.GetInstance<Clans>().JoinClan(clanData);
        }

        void OnEnable() {
            Clans.currentClanChanged += OnBehaviourUpdated;
            Clans.currentClanDataChanged += OnBehaviourUpdated;
        }

        void OnDisable() {
            Clans.currentClanChanged -= OnBehaviourUpdated;
            Clans.currentClanDataChanged -= OnBehaviourUpdated;
        }
    }
}
