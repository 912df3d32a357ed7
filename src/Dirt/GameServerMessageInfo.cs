/*
 * Names a server message; GameServer keys its message lookup by messageName.
 */
namespace Vellatix.Dirt
{
	public class GameServerMessageInfo:DBItem
	{
		public string messageName;
	}
}
