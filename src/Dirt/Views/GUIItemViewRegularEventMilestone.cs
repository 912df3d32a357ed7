/*
 * Shows one points milestone of its parent event: its one-based index, the points it needs, its
 * price and its reward. It is earned once the event's points reach the milestone's points.
 * pointsProgress gives the same comparison as a fraction clamped to 0..1, so 150 of 200 points
 * gives 0.75 and 250 gives 1.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewRegularEventMilestone : GUIItemView
	{
		public RegularEventMilestone milestone
		{
			get
			{
				return GetItem<RegularEventMilestone>();
			}
		}

		public RegularEventItem regularEvent
		{
			get
			{
				return milestone.parent;
			}
		}

		public int index
		{
			get
			{
				return milestone.index + 1;
			}
		}

		public int currentPoints
		{
			get
			{
				return regularEvent.points;
			}
		}

		public int points
		{
			get
			{
				return milestone.points;
			}
		}

		public bool earned
		{
			get
			{
				return currentPoints >= points;
			}
		}

		public bool isCurrent
		{
			get
			{
				return regularEvent.currentMilestone == milestone;
			}
		}

		public float pointsProgress
		{
			get
			{
				// When points is 0, InverseLerp returns 0 even though earned is true.
				return Mathf.InverseLerp(0f, points, currentPoints);
			}
		}

		public PaymentData price
		{
			get
			{
				return milestone.price;
			}
		}

		public CustomRewardData reward
		{
			get
			{
				return milestone.reward;
			}
		}
	}
}
