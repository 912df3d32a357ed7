/*
 * Ride player that also carries a settable Ghost reference.
 */
namespace Vellatix.Dirt
{
    public interface IRideGhost : IRidePlayer
    {
        Ghost ghost { get; set; }
    }
}
