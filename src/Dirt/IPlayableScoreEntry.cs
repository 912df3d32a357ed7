/*
 * Base entry extended with point type, current points, points to complete and per-place point
 * values.
 */
namespace Vellatix.Dirt
{
    public interface IPlayableScoreEntry : IPlayableBaseEntry
    {
        PointType pointType { get; }
        int currentPoints { get; }
        int pointsToComplete { get; }
        int[] pointsPerPlace { get; }
    }
}
