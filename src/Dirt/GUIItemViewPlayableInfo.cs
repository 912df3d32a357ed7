/*
 * Adds completion, rewards and attempt counting on top of the score view. Play also refuses to
 * start when the level has no attempts left.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewPlayableInfo : GUIItemViewPlayableScoreInfo
	{
		public IPlayableEntry entry
		{
			get
			{
				// Hides the base entry with a cast that throws if the entry is not an
				// IPlayableEntry.
				return (IPlayableEntry)base.entry;
			}
		}

		public bool completedOnce
		{
			get
			{
				return entry.completedOnce;
			}
		}
		
		public IRewardableSource rewardSource
		{
			get
			{
				return entry.rewardsSource;
			}
		}

		public bool useAttempts
		{
			get
			{
				return entry.useAttempts;
			}
		}

		public int currentAttempts
		{
			get
			{
				return entry.currentAttempts;
			}
		}

		public int maxAttempts
		{
			get
			{
				return entry.maxAttempts;
			}
		}

		public int attemptsLeft
		{
			get
			{
				// For example, max 5 with 2 used leaves 3. Nothing here clamps the result.
				return maxAttempts - currentAttempts;
			}
		}

		public bool enoughAttempts
		{
			get
			{
				return entry.HasEnoughAttempts();
			}
		}
		
		public bool canReplay
		{
			get
			{
				return entry.canReplay;
			}
		}

		public bool replayIsActive
		{
			get
			{
				// Replay is active when the entry allows it outright, or when the level has never
				// been completed and attempts remain.
				return canReplay || (!completedOnce && enoughAttempts);
			}
		}
		
		public bool restorableAttempts
		{
			get
			{
				return entry.restorableAttempts;
			}
		}
		
		public float secondsToNextAttempt
		{
			get
			{
				return entry.secondsToNextAttempt;
			}
		}

		public override void Play()
		{
			if(lockSource.IsLocked())
			{
				Debug.LogWarning("Level is locked");
				return;
			}

			// The attempts check comes after the lock check, so a locked level reports only the
			// lock warning.
			if(!enoughAttempts)
			{
				Debug.LogWarning("Not enought attempts");
				return;
			}

			SetAsCurrent();
			info.GetModule().Play(info);
		}
	}
}
