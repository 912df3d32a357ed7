/*
 * Sets one perk's upgraded value against its current value. With a statValue of 12 and a
 * currentValue of 10, the delta is 2 and hasDelta is true; only an exact zero difference counts as
 * no change.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartUpgradePerkData : GUIItemViewIStatData
    {
        public BikePartUpgradePerkData data { get { return GetItem<BikePartUpgradePerkData>(); }}

        public PerkData perkData {get { return data.perkData; }}
    
        public float currentStatValue { get { return data.currentValue; }}
        public float deltaStatValue { get { return statValue - currentStatValue; }}
        public bool hasDelta { get { return deltaStatValue != 0f; }}
    }
}
