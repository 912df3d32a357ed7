/*
 * This holds one stat definition and its numeric value, and Unity can serialise it. It is read
 * from and written to JSON under the keys stat and value, and exposed unchanged through IStatData.
 * Decode passes null and 0 as fallbacks for the definition and the value.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{    
	[System.Serializable]
    public class StatData : IJsonCoding, IJsonDecoding, IStatData
	{
        [NotNullField, DBItemMetaField]
		public StatInfo statInfo;

        [DBItemMetaField]
        public float value;
                            
        #region IStatData

        DBItem IStatData.statInfo
        {
            get { return statInfo; }
        }

        float IStatData.statValue
        {
            get { return value; }
        }

        #endregion

        #region IJsonCoding
				
		void IJsonDecoding.Decode(IDictionary<string, object> jsonObject)
		{
            statInfo = jsonObject.GetDBItem<StatInfo>("stat", null);
            value = jsonObject.GetSingle("value", 0.0f);
		}

		void IJsonCoding.Encode(IDictionary<string, object> jsonObject)
		{
            jsonObject.Set("stat", statInfo);
		    jsonObject.Set("value", value);
		}

		#endregion        
    }
}
