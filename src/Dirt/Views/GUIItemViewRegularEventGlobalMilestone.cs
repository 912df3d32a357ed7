/*
 * Shows one global milestone of a regular event: its one-based index, the player count it needs
 * and its reward. It counts as earned once the event's global player count reaches that number,
 * for example 1200 players against a threshold of 1000.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRegularEventGlobalMilestone : GUIItemView
	{
		public RegularEventGlobalMilestone milestone
		{
			get
			{
				return GetItem<RegularEventGlobalMilestone>();
			}
		}

		public RegularEventItem regularEvent
		{
			get
			{
				return milestone.regularEvent;
			}
		}

		public int index
		{
			get
			{
				return milestone.index + 1;
			}
		}

		public int playerCount
		{
			get
			{
				return milestone.playerCount;
			}
		}

		public bool earned
		{
			get
			{
				return regularEvent.globalReward.playerCount >= playerCount;
			}
		}

		public CustomRewardData reward
		{
			get
			{
				return milestone.reward;
			}
		}

		public RegularEventGlobalMilestone prevMilestone
		{
			get
			{
				return milestone.prevMilestone;
			}
		}

		public RegularEventGlobalMilestone nextMilestone
		{
			get
			{
				return milestone.nextMilestone;
			}
		}
	}
}
