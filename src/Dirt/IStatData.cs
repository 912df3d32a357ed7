/*
 * Declares a stat as a describing database item plus a float value.
 */
namespace Vellatix.Dirt
{

    public interface IStatData
    {
        DBItem statInfo { get; }
        float statValue { get; }
    }
}
