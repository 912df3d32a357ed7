/*
 * Read-only view of a playable entry: whether it can be played, minimum bike power, offered and
 * free bikes, profile bike use, index, title, and its info, scene, price and lock sources.
 */
namespace Vellatix.Dirt
{
    public interface IPlayableBaseEntry
    {
        bool canPlay { get; }
        int minBikePower { get; }
        BikeInfo[] bikes { get; }
        BikeInfo[] freeBikes { get; }
        bool useProfileBikeAndRider { get; }

        int index { get; }
        string title { get; }
        IPlayableInfo info { get; }
        RideSceneInfo sceneInfo { get; }
        IPriceable priceSource { get; }
        ILockable lockSource { get; }
    }
}
