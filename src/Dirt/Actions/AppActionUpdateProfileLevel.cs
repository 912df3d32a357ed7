/*
 * Runs a claim action, compares the level counter before and after it, and runs a level-up action
 * only when the level rose.
 */
using System.Collections;
using Vellatix.Composition;

namespace Vellatix.Dirt.Actions
{
	//Updates level of profile & show level upgrade rewards
	public class AppActionUpdateProfileLevel : AppActionCoroutine
	{
		public AppAction claimLevelAction;
		public AppAction levelUpAction;
		public CounterLevelInfo levelInfo;
		public int minLevel;

		protected override IEnumerator C_Action()
		{
			var oldLevel = GameCountersUtils.GetCount(levelInfo);
			claimLevelAction.StartAction();
			
			while (claimLevelAction.executed)
				yield return 0;
			
			// The level-up needs both a rise and a new level above minLevel: with minLevel 1,
			// going from 1 to 2 triggers it, but going from 0 to 1 does not.
			var currentLevel = GameCountersUtils.GetCount(levelInfo);
			DebuggableUtils.LogFormat(this, "Level changed {0} -> {1}", oldLevel, currentLevel);

			//start action only if level upgraded & after updatre
			if (currentLevel > oldLevel && currentLevel > minLevel)
			{
				levelUpAction.StartAction();
				while (levelUpAction.executed)
					yield return 0;
			}
		}
	}
}
