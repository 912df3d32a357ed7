/*
 * One slot of a ride reward, decoded from JSON with its item, count, bought and exchanged flags,
 * and the currency rewards given in exchange. slotId and parent are set by the owning
 * RideRewardData, not by this Decode.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	[Serializable]
	public class RideRewardSlotData : CustomRewardData, IJsonDecoding
	{
		public int slotId;
		public bool bought;
		public bool exchanged;
		public CurrencyRewardData[] exchangedRewards;
		[NonSerialized]
		public RideRewardData parent;

		public void Decode(IDictionary<string, object> jsonObject)
		{
			item = jsonObject.GetDBItem<DBItem>("item");
			count = jsonObject.GetInt32("count");
			bought = jsonObject.GetBool("bought");
			exchanged = jsonObject.GetBool("exchanged");
			exchangedRewards = ProfileRewards.ParseCurrencyRewards(jsonObject.GetChildren<IDictionary<string, object>>("exchangeData"));
		}
	}
}
