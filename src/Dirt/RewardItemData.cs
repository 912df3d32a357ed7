/*
 * Base class for one item of a reward, holding a link to its parent reward and an opened flag read
 * by RewardData and the views.
 */
namespace Vellatix.Dirt {
	public abstract class RewardItemData {
		public abstract int count { get; }
		public abstract object rewardItem { get; }
		public abstract ItemColorInfo itemColorInfo { get; }
		public abstract DBItem rewardInfo { get; }
		public RewardData parent;
		
		public bool opened;
	} // class RewardItemData
} // namespace Vellatix.Dirt
