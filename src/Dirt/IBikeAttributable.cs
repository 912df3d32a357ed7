/*
 * Attributable entity that additionally reports an integer bike power.
 */
namespace Vellatix.Dirt
{
    public interface IBikeAttributable : IAttributable
    {
        int bikePower { get; }
    }
}
