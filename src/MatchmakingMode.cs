/// <summary>
/// Byte-sized matchmaking modes; FillRoom is zero and therefore the default value.
/// </summary>
public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2,
}
