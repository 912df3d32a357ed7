/*
 * Ride participant exposing player data, id, locality, type and state data, plus a settable unit.
 */
namespace Vellatix.Dirt
{
    public interface IRidePlayer
    {
        RidePlayerData playerData { get; }
        string playerId { get; }
        bool isLocal { get; }
        RidePlayerType playerType { get; }
        RideUnit unit { get; set; }
        RidePlayerStateData stateData { get; }
    }
}
