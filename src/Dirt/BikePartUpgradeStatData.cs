/*
 * This wraps a stat offered by an upgrade. IStatData reports the stat's own value, while
 * currentValue is a separate slot that this class never fills.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{   
	public class BikePartUpgradeStatData : IStatData
	{
        #region Public members

        public StatData statData;

        /// <summary>
        /// Used to store current value of stat.
        /// </summary>
        public float currentValue;

        #endregion

        #region IStatData

        DBItem IStatData.statInfo
        {
            get { return statData.statInfo; }
        }

        float IStatData.statValue
        {
            get { return statData.value; }
        }

        #endregion      
    }
}
