/*
 * Sets one stat's upgraded value against its current value; deltaStatValue is statValue minus
 * currentValue, so 8 against 10 gives -2, and hasDelta is false only when the two match exactly.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    public class GUIItemViewBikePartUpgradeStatData : GUIItemViewIStatData
    {
        public BikePartUpgradeStatData statData { get { return GetItem<BikePartUpgradeStatData>(); }}

        public float currentStatValue { get { return statData.currentValue; }}
        public float deltaStatValue { get { return statValue - currentStatValue; }}
        public bool hasDelta { get { return deltaStatValue != 0f; }}
    }
}
