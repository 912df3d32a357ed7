/*
 * Holds the ranked level selected for the leaderboard views. It falls back to the first DB level
 * until one is set and refreshes bindings on each change.
 */
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
	public class GUIViewLevelLeaderboards : GUIView
	{
		RankedLevelInfo _currentLevel;

		public ReadOnlyCollection<RankedLevelInfo> levels
		{
			get { return DB.GetItems<RankedLevelInfo>(); }
		}

		public RankedLevelInfo currentLevel
		{
			get { return _currentLevel ?? LinqReplacement.FirstOrDefault(levels); }
			set
			{
				_currentLevel = value;
				OnBehaviourUpdated();
			}
		}
	}
}
