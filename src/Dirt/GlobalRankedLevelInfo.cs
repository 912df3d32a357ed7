namespace Vellatix.Dirt
{
	/// <summary>
	/// A ranked level whose results move the player's global rating; it is played through
	/// GlobalRankedLevels.
	/// </summary>
	public class GlobalRankedLevelInfo : RankedLevelInfo, IPlayableInfo
	{
		IPlayableModuleBase IPlayableInfo.GetModule()
		{
			return AppModules.GetInstance<GlobalRankedLevels>();
		}
	}
}
