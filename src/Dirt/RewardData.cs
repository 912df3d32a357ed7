/*
 * A reward made of items; it counts as opened once all its items are, which includes an empty
 * array.
 */
using System.Linq;

namespace Vellatix.Dirt {
	public class RewardData {
		
		public RewardItemData[] items;
		
		public bool opened { get { return items.All(i => i.opened); } }
		
	} // class RewardData
} // namespace Vellatix.Dirt
