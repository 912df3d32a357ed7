/*
 * Declares a DBItem subtype that adds no members of its own.
 */
namespace Vellatix
{
	public class ItemColorInfo : DBItem
	{
	}
}
