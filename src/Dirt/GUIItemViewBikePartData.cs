/*
 * Exposes a bike part's identity, rarity, division, stats, perks and level to the item view; each
 * getter reads through the current item again on every access. While enabled, the view listens to
 * the static part-update event and responds only to updates for its own part.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartData : GUIItemView
    {
        public BikePartData partData { get { return GetItem<BikePartData>(); }}

        public string id { get { return partData.id; }}

        public BikePartInfo partInfo { get { return partData.partInfo; }}
        public BikePartType partType { get { return partInfo.partType; }}

        public ItemRarityInfo rarityInfo { get { return partData.rarityInfo; }}
        public ItemColorInfo rarityColorInfo { get { return rarityInfo.itemColorInfo; }}
        public GameDivisionInfo divisionInfo { get { return partData.divisionInfo; }}

        public BikePartStatData[] stats { get { return partData.stats; }}
        public BikePartPerkData[] perks { get { return partData.perks; }}
        public int currentLevel { get { return partData.level; }}

        #region Unity cycle
        void OnEnable()
        {
            // The static event keeps this handler, so OnDisable must remove it or disabled views
            // would still be called.
            BikePartData.updated += OnPartUpdated;
        }

        void OnDisable()
        {
            BikePartData.updated -= OnPartUpdated;
        }

        void OnPartUpdated(BikePartData data)
        {
            // Updates for any other part are ignored.
            if(partData == data)
            {
                OnBehaviourUpdated();
            }
        }
        #endregion
    }
}
