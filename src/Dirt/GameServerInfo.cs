/*
 * DB record whose prefab is a GameServer, instantiated by GameServerInitializer.
 */
namespace Vellatix.Dirt
{
	[DBPrefab(typeof(GameServer))]
	public class GameServerInfo:DBItem
	{
		
	}
}
