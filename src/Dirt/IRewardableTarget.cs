/*
 * Target whose reward state is obtained through GetEntry.
 */
namespace Vellatix.Dirt
{
    public interface IRewardableTarget
    {
        IRewardableTargetEntry GetEntry();
    }
}
