/*
 * An empty DBItem subtype for ride input key entries.
 */
namespace Vellatix.Dirt
{
	public class RideInputKeyInfo : DBItem
	{
	}
}
