/*
 * Serializable reward of a count of any rewardable database item. Encode writes only the item's
 * name and the count, while Decode resolves the "item" key through GetDBItem.
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	[Serializable]
	public class CustomRewardData : IJsonDecoding, IJsonCoding
	{
		[PolymorphValue(typeof(IRewardableItem)), NotNullField, DBItemMetaField] public DBItem item;
		[DBItemMetaField] public int count;

		public virtual void Decode(IDictionary<string, object> jsonObject)
		{
			this.item = jsonObject.GetDBItem<DBItem>("item");
			this.count = jsonObject.GetInt32("count");
		}

		public virtual void Encode(IDictionary<string, object> jsonObject)
		{
			jsonObject.Set("item", this.item.name);
			jsonObject.Set("count", this.count);
		}
	}
}
