/// <summary>
/// Synchronization modes from Off (0) through reliable delta-compressed to two unreliable variants.
/// </summary>
public enum ViewSynchronization
{
    Off = 0,
    ReliableDeltaCompressed = 1,
    Unreliable = 2,
    UnreliableOnChange = 3,
}
