/*
 * This pairs a decoded perk with the bike part that owns it and exposes the perk's definition and
 * value through IStatData.
 */
using Vellatix.Json;

namespace Vellatix.Dirt
{	
	public class BikePartPerkData : IStatData
	{
        #region Public members

        public BikePartData part;

        public PerkData perkData;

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
