namespace Vellatix.Dirt
{
	/// <summary>
	/// Player state of a global ranked level; the same keys as any ranked level.
	/// </summary>
	public class GlobalRankedLevelEntry : RankedLevelEntry
	{
		public GlobalRankedLevelEntry(GlobalRankedLevelInfo info) : base(info)
		{
		}
	}
}
