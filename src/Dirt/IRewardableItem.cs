namespace Vellatix.Dirt
{
    public interface IRewardableItem : ILockable, IUnique
    {
        /// <summary>
        /// Quality and type classify a reward item for display and granting.
        /// </summary>
        ItemQuality quality { get; }
        RewardItemType type { get; }
        /// <summary>
        /// The colour an item is shown in; by default its quality's.
        /// </summary>
        ItemColorInfo itemColorInfo { get { return quality != null ? quality.itemColorInfo : null; } }
    }
}
