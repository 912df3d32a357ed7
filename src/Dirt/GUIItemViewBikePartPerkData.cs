/*
 * Compares one perk of a bike part with the same perk on the part of that type currently equipped
 * in the profile. isBetterThenCurrent and isWorseThenCurrent read only the sign of the comparison,
 * so a result of zero makes both false. Each getter fetches the profile module again, and the view
 * calls OnBehaviourUpdated whenever the profile bike changes.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartPerkData : GUIItemView
    {
        public BikePartPerkData data { get { return GetItem<BikePartPerkData>(); }}

        public BikePartData bikePartData { get { return data.part; }}
        public PerkData perkData { get { return data.perkData; }}
        public BikePartData currentBikePartData { get { return AppModules.GetInstance<ProfileBike>().currentBikeData.GetPart(bikePartData.partInfo.partType); }}

        public bool isBetterThenCurrent { get { return BikeUtils.CompareBikePartPerks(bikePartData, currentBikePartData, perkData.perkInfo) > 0; }}
        public bool isWorseThenCurrent { get { return BikeUtils.CompareBikePartPerks(bikePartData, currentBikePartData, perkData.perkInfo) < 0; }}

        #region Unity cycle
        void OnEnable()
        {
            ProfileBike.bikeChanged += OnBehaviourUpdated;
        }

        void OnDisable()
        {
            ProfileBike.bikeChanged -= OnBehaviourUpdated;
        }
        #endregion
    }
}
