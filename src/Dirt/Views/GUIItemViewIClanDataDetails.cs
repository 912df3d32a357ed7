/*
 * Detailed clan item view that rebinds clanData as IClanDataDetails to add the member list and an
 * online count.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewIClanDataDetails : GUIItemViewIClanData
    {
        public new IClanDataDetails clanData { get { return this.GetItem<IClanDataDetails>(); } }
        public List<IClanMember> members { get { return clanData.members; } }

        public int onlineMemberCount { get {
            var chat = AppModules.GetInstance<ClanChat>();
            // Recounted on each read by asking ClanChat about every member id; for example, 3
            // online out of 10 members gives 3.
            return LinqReplacement.Count(members, m => chat.IsMemberOnline(m.id) );
        } }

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
