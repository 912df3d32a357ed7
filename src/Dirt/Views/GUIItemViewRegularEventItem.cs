/*
 * Shows a regular event's timing, points, milestones and global reward state, passing each value
 * straight through from the bound event item. The global figures come from the event's
 * globalReward state, which may have no data yet, as hasGlobalRewardData reports.
 * RefreshGlobalReward and ClaimReward hand the event to the RegularEvents module, and
 * globalRewardLoading reads that module's flag.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRegularEventItem : GUIItemView
	{
		/// <summary>
		/// Every other member reads through this item, so the view must be bound before any getter
		/// is used.
		/// </summary>
		public RegularEventItem regularEvent
		{
			get
			{
				return GetItem<RegularEventItem>();
			}
		}

		public bool closed
		{
			get
			{
				return regularEvent.closed;
			}
		}

		public float startTimeLeft
		{
			get
			{
				return regularEvent.startTimeLeft;
			}
		}

		public bool started
		{
			get
			{
				return regularEvent.started;
			}
		}

		public float rewardsTimeLeft
		{
			get
			{
				return regularEvent.rewardsTimeLeft;
			}
		}

		public bool shouldHasRewards
		{
			get
			{
				return regularEvent.shouldHaveRewards;
			}
		}

		public bool hasRewards
		{
			get
			{
				return regularEvent.hasRewards;
			}
		}

		public float finishTimeLeft
		{
			get
			{
				return regularEvent.finishTimeLeft;
			}
		}

		public bool finished
		{
			get
			{
				return regularEvent.finished;
			}
		}

		public int currentPoints
		{
			get
			{
				return regularEvent.points;
			}
		}

		public RegularEventMilestone[] milestones
		{
			get
			{
				return regularEvent.milestones;
			}
		}

		public RegularEventMilestone currentMilestone
		{
			get
			{
				return regularEvent.currentMilestone;
			}
		}

		public RegularEventGlobalRewardState globalRewardState
		{
			get
			{
				return regularEvent.globalReward;
			}
		}

		public bool hasGlobalRewardData
		{
			get
			{
				return globalRewardState.hasData;
			}
		}

		public int currentPlayerCount
		{
			get
			{
				return globalRewardState.playerCount;
			}
		}

		public RegularEventGlobalMilestone currentGlobalMilestone
		{
			get
			{
				return globalRewardState.currentMilestone;
			}
		}

		public ReadOnlyCollection<RegularEventGlobalMilestone> globalRewards
		{
			get
			{
				return globalRewardState.milestones;
			}
		}

		public bool globalRewardLoading
		{
			get
			{
				// The getter takes no event, so this is the module's one flag and not a flag for
				// this event alone.
				return AppModules.GetInstance<RegularEvents>().globalRewardLoading;
			}
		}

		public void RefreshGlobalReward()
		{
			AppModules.GetInstance<RegularEvents>().LoadGlobalReward(regularEvent);
		}

		public void ClaimReward()
		{
			AppModules.GetInstance<RegularEvents>().ClaimEventReward(regularEvent);
		}
	}
}
