namespace Vellatix.Dirt
{
    public interface IRewardableItem : ILockable, IUnique
    {
        /// <summary>
        /// Quality and type classify a reward item for display and granting.
        /// </summary>
        ItemQuality quality { get; }
        RewardItemType type { get; }
    }
}
