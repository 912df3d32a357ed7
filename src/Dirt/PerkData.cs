/*
 * This holds one perk definition and its numeric value. It is read from and written to JSON under
 * the keys perk and value, and exposed unchanged through IStatData. Decode passes null and 0 as
 * fallbacks for the definition and the value.
 */
using Vellatix.Json;
using System.Collections;
using System.Collections.Generic;

namespace Vellatix.Dirt
{    
	public class PerkData : IJsonCoding, IJsonDecoding, IStatData
	{
        #region Public members

        public PerkInfo perkInfo;

        public float value;

        #endregion

        #region IStatData

        DBItem IStatData.statInfo
        {
            get { return perkInfo; }
        }

        float IStatData.statValue
        {
            get { return value; }
        }

        #endregion

        #region IJsonCoding

        void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
        {
            perkInfo = jsonObject.GetDBItem<PerkInfo>("perk", null);
            value = jsonObject.GetSingle("value", 0.0f);            
        }

        void IJsonCoding.Encode(IDictionary<string, object> jsonObject)
        {
            jsonObject.Set("perk", perkInfo);
            jsonObject.Set("value", value);
        }

        #endregion
    }
}
