/*
 * Serializable reward of an amount of a score counter resource, decoded from the JSON keys
 * "gameResource" (resolved as a database item) and "count".
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	[Serializable]
	public class CurrencyRewardData : IJsonDecoding
	{
		[NotNullField, DBItemMetaField] public ScoreCounterInfo gameResource;
		[DBItemMetaField] public int count;

		public void Decode(IDictionary<string, object> jsonObject)
		{
			this.gameResource = jsonObject.GetDBItem<ScoreCounterInfo>("gameResource");
			this.count = jsonObject.GetInt32("count");
		}
	}
}
