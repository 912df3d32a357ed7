/*
 * Declares a reward as an item paired with a count.
 */
namespace Vellatix.Dirt
{

    public interface ICustomRewardItemData
    {
        DBItem item { get; }
        int count { get; }
    }
}
