/*
 * A ride reward decoded from JSON, with its id, target item and slots. Decode links each slot back
 * to this object and numbers slots by position, and buying a slot relies on that numbering. The
 * reward counts as complete once one slot is bought.
 */
using System;
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	[Serializable]
	public class RideRewardData : IJsonDecoding
	{
		public string id;
		public DBItem target;
		public RideRewardSlotData[] rewards;

		public int countToComplete
		{
			get { return 1; }
		}
		
		public bool canComplete
		{
			get { return rewards.Count(r => r.bought) >= countToComplete; }
		}

		public bool canUse
		{
			get { return rewards.Any(r => !r.bought); }
		}

		public void Decode(IDictionary<string, object> jsonObject)
		{
			id = jsonObject.GetString("id");
			target = jsonObject.GetDBItem<DBItem>("target");
			rewards = jsonObject.GetDecodings<RideRewardSlotData>("rewards").ToArray();

			rewards.ForEach(r => r.parent = this);

			var i = 0;

			rewards.ForEach(r => r.slotId = i++);
		}
	}
}
