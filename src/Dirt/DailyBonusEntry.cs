/*
 * Tracks one daily bonus's progress as read from server profile data: row and slot indexes, total
 * days, last use and multiplier. Slot objects are created once per configured slot and refreshed
 * on each Reload. Only slots whose decoded reward has an item form the current sequence, which
 * currentSlotIndex indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class DailyBonusEntry : DBItemEntry<DailyBonusInfo>
	{
		private List<DailyBonusSlotEntry> _slots = new List<DailyBonusSlotEntry>(10);
		private List<DailyBonusSlotEntry> _currentSlots = new List<DailyBonusSlotEntry>(10);
		
		public int currentRowIndex;
		public int currentSlotIndex;
		public int totalDays;
		public DateTime lastUse;
		public float bonusMultiplier;
		
		public ReadOnlyCollection<DailyBonusSlotEntry> currentSlots { get { return _currentSlots.AsReadOnly(); } }
		
		public DailyBonusSlotEntry currentSlot 
		{ 
			get
			{
				// Returns null when the index is past the end of the current slots.
				return _currentSlots.ElementAtOrDefault(currentSlotIndex);
			}
		}
		
        /// <summary>
        /// Seconds left; e.g. a cooldown of 86400 with 86000 seconds elapsed gives 400, which
        /// counts as on cooldown.
        /// </summary>
        public float cooldown { get { return info.bonusCooldown - lastUse.GetElapsedSeconds(); } }
		public bool hasCooldown { get { return cooldown > 0; } }
		
		public DailyBonusEntry (DailyBonusInfo info) : base(info)
		{
			for (int i = 0, l = info.slots.Length; i < l; i++)
			{
				var entry = new DailyBonusSlotEntry();
				entry.bonusEntry = this;
				_slots.Add(entry);
			}
		}
		
		public void Reload (ServerProfileData data)
		{
			currentRowIndex = data.GetInt32(GetItemKey("currentRowIndex"), 0);
			currentSlotIndex = data.GetInt32(GetItemKey("currentSlotIndex"), 0);
			totalDays = data.GetInt32(GetItemKey("totalDays"), 0);
			lastUse = data.GetDateTime(GetItemKey("lastUse"));
			bonusMultiplier = data.GetSingle(GetItemKey("bonusMultiplier"));
			
			var rows = data.data.GetArray<IDictionary<string, object>>(GetItemKey("slots"), ArrayUtils.EmptyArray<IDictionary<string, object>>());
			
			int filtered = 0;
			for (int i = 0; i < _slots.Count; i++)
			{
				var slot = _slots[i];
				Decode(rows.ElementAtOrDefault(i), slot);
				
				slot.index = i;
				// pos counts only slots with an item, so with items at slots 0 and 2 and
				// currentSlotIndex 1, slot 2 is current, slot 0 claimed and slot 1 neither.
				var pos = slot.rewardData.item != null ? filtered++ : -1;
				slot.isCurrent = pos >= 0 && pos == currentSlotIndex;
				slot.claimed = pos >= 0 && pos < currentSlotIndex;
			}
			
			_currentSlots.SetItems(_slots.Where(s => s.rewardData.item != null));
		}
		
		private void Decode (IDictionary<string, object> data, DailyBonusSlotEntry slot)
		{
			// A missing row leaves the slot's previous reward data in place.
			if (data == null)
				return;
			
			slot.rewardData.item = data.GetDBItem<DBItem>("item");
			slot.rewardData.count = data.GetInt32("count");
		}
	}
}
