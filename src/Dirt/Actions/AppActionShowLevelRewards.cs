/*
 * Shows the rewards of a level counter's current level, then waits until the rewards popup closes.
 */
using System.Collections;
using System.Linq;
using Vellatix.Composition;

namespace Vellatix.Dirt.Actions
{
	public class AppActionShowLevelRewards : AppActionCoroutine
	{
		public CounterLevelInfo levelInfo;
		
		protected override IEnumerator C_Action()
		{
			var counter = GameCountersUtils.GetCounter<GameResourceLevel>(levelInfo);
			var levelData = counter.currentLevelData;
			
			// Missing level data only logs a warning, and an empty reward list ends quietly.
			if (levelData == null)
			{
				DebuggableUtils.LogWarning(this, "No level data");
				yield break;
			}
				
			var rewards = levelData.rewards;
			if (!rewards.Any())
				yield break;

			var rewardTarget = new RewardTarget(rewards, true, false);
			rewardTarget.itemsToContinue = rewards.Length;
			
			var module = AppModules.GetInstance<ProfileRewards>();
			yield return module.ShowRewards(rewardTarget);
			// The popup flag is checked each frame, so the action stays executed while the rewards
			// are on screen.
			while (module.rewardsPopupShowed)
				yield return 0;
		}
	}
}
