/*
 * Links an inventory item to a ranked level, which the base class receives as playable info; the
 * link always reports available.
 */
namespace Vellatix.Dirt {
	public class InventoryItemRankedLevelLink : InventoryItemPlayableLink {
		public readonly RankedLevelInfo levelInfo;

		public InventoryItemRankedLevelLink(InventoryItemInfo info, RankedLevelInfo levelInfo) : base(info, (IPlayableInfo)levelInfo) {
			this.levelInfo = levelInfo;
		}

		public override bool linkAvailable { get { return true; } }
	}
}
