/*
 * Database item naming a quest type, tagged with a Title text.
 */
namespace Vellatix.Dirt {
	[DBText("Title")]
	public class QuestTypeInfo : DBItem {}
} // namespace Vellatix.Dirt
