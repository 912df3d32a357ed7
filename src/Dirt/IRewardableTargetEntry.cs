/*
 * Entry linking back to its target and flagging whether a reward is present.
 */
namespace Vellatix.Dirt
{
    public interface IRewardableTargetEntry
    {
        IRewardableTarget info { get; }
        bool hasReward { get; }
    }
}
