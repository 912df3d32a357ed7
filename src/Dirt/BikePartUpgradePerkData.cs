/*
 * This wraps a perk offered by an upgrade. IStatData reports the perk's own value, while
 * currentValue is a separate slot that this class never fills.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{
    public class BikePartUpgradePerkData : IStatData
    {
        #region Public members

        public PerkData perkData;

        /// <summary>
        /// Used to store current value of perk.
        /// </summary>
        public float currentValue;

        #endregion

        #region IStatData

        DBItem IStatData.statInfo
        {
            get { return perkData.perkInfo; }
        }

        float IStatData.statValue
        {
            get { return perkData.value; }
        }

        #endregion
    }	
}
