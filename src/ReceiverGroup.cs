/// <summary>
/// Byte-sized receiver groups: others, all or master client; zero is Others.
/// </summary>
public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2,
}
