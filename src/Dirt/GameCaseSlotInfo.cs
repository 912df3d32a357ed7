/*
 * Database item for a case slot, identified by its index.
 */
namespace Vellatix.Dirt {
	public class GameCaseSlotInfo : DBItem {
		[DBItemMetaField]
		public int index;
	}
}
