/*
 * Input key pairing its configuration info with a current float value.
 */
namespace Vellatix.Dirt
{
    public interface IRideInputKey
    {
        RideInputKeyInfo info { get; }
        float value { get; }
    }
}
