/*
 * Compares one stat of a bike part with the same stat on the part of that type currently equipped
 * in the profile. Only the sign of the comparison counts: a result of 3 marks the part better, -3
 * marks it worse, and 0 marks it neither. Each getter fetches the profile module again, and the
 * view calls OnBehaviourUpdated whenever the profile bike changes.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartStatData : GUIItemView
    {
        public BikePartStatData data { get { return GetItem<BikePartStatData>(); }}

        public BikePartData bikePartData { get { return data.part; }}
        public StatData statData { get { return data.statData; }}
        public BikePartType partType { get { return bikePartData.partInfo.partType; }}

        public BikeData currentBikeData { get { return AppModules.GetInstance<ProfileBike>().currentBikeData; }}
        public BikePartData currentBikePartData { get { return currentBikeData.GetPart(partType); }}

        /// <summary>
        /// Both flags run the full comparison separately, so each access repeats the lookup and the
        /// compare.
        /// </summary>
        public bool isBetterThenCurrent { get { return BikeUtils.CompareBikePartStats(bikePartData, currentBikePartData, statData.statInfo) > 0; }}
        public bool isWorseThenCurrent { get { return BikeUtils.CompareBikePartStats(bikePartData, currentBikePartData, statData.statInfo) < 0; }}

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
