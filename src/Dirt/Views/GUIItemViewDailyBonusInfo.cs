/*
 * Presents a daily bonus: its current row and slot, bonus currency, cooldown and multiplier, all
 * read live from the DailyBonus module's entry. Claiming goes through that module. The ads bonus
 * builds a server command tagged with this bonus's name, then hands it to the ads module to show.
 */
using System.Collections.ObjectModel;
using Vellatix.Dirt.Ads;
using Vellatix.Server;
using Vellatix.Json;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewDailyBonusInfo : GUIDBItemView
	{
		public DailyBonusInfo info { get { return GetItem<DailyBonusInfo>(); } }
		
		public DailyBonusEntry entry { get { return AppModules.GetInstance<DailyBonus>().GetDailyBonusEntry(info); } }
		
		public ReadOnlyCollection<DailyBonusSlotEntry> currentSlots { get { return entry.currentSlots; } }
		/// <summary>
		/// Converts the zero-based row index to a display number; for example, index 0 shows as row
		/// 1.
		/// </summary>
		public int currentRowNumber { get { return entry.currentRowIndex + 1; } }
		public DailyBonusSlotEntry currentSlot { get { return entry.currentSlot; } }
		
		public ScoreCounterInfo bonusCurrencyInfo { get { return info.bonusCurrency; } }
		public int bonusCurrencyValue { get { return GameCountersUtils.GetCount(info.bonusValueInfo); } }
		public bool hasBonusCurrency { get { return bonusCurrencyValue > 0; } }
		
		public float cooldown { get { return entry.cooldown; } }
		
		public bool hasCooldown { get { return entry.hasCooldown; } }
		
		public float bonusMultiplier { get { return entry.bonusMultiplier; } }
		
		public bool hasBonusMultiplier { get { return this.bonusMultiplier > 0; } }
		
		public AdsTargetInfo bonusAds { get { return info.bonusAds; } }
		
		public void Claim()
		{
			AppModules.GetInstance<DailyBonus>().ClaimDailyBonus(info);
		}
		
		public void UseAdsBonus()
		{
			var command = GameServer.instance.CreateCommand(bonusAds.commandInfo);
			// Stores the bonus name under the item key of the command data.
			JsonBaseUtils.Set(command.data, "item", this.info.name);
			AppModules.GetInstance<GameAds>().ShowAds(bonusAds, command);
		}
	}
}
