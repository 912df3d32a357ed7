/*
 * This pairs a decoded stat with the bike part that owns it and exposes the stat's definition and
 * value through IStatData.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{   
	public class BikePartStatData : IStatData
	{
        #region Public members

        public BikePartData part;

        public StatData statData;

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
