/// <summary>
/// Server kinds numbered master 0, game 1 and name 2.
/// </summary>
public enum ServerConnection
{
    MasterServer = 0,
    GameServer = 1,
    NameServer = 2,
}
