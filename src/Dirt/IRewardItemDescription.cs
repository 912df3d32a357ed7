/*
 * Declares a reward item with a minimum and maximum count.
 */
namespace Vellatix.Dirt
{

    public interface IRewardItemDescription
    {
        DBItem rewardItem { get; }
        int minCount { get; }
        int maxCount { get; }

    }
}
