/*
 * Database settings for a tutorial action: local storage flag and use limit, default one.
 */
namespace Vellatix.Dirt
{
	[DBItemMetaClass]
	public class TutorialActionInfo : DBItem
	{
		[DBItemMetaField]
		public bool local;

		[DBItemMetaField]
		public int maxUsageCount = 1;
	}
}
