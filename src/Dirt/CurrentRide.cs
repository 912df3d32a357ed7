/*
 * Global mutable slots holding the current ride's bike and playable info.
 */
namespace Vellatix.Dirt
{
    public static class CurrentRide
    {
        public static BikeInfo bike;
        public static IPlayableInfo info;
    }
}
