/*
 * Uniquely named source listing its custom reward items as an array.
 */
namespace Vellatix.Dirt
{
    public interface IRewardableSource : IUnique
    {
        CustomRewardData[] rewardItems { get; }
    }
}
