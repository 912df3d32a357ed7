/// <summary>
/// Byte flags where GameAndActor is Game | Actor, equal to 3.
/// </summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1,
    Actor = 2,
    GameAndActor = Game | Actor,
}
