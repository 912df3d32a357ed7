/*
 * Picks which regular event the view shows from the server's RegularEventItem list. Each category
 * takes the first matching event in list order. currentEvent tries them by priority: rewards
 * ready, awaiting rewards, finished, active, then not started. So a finished event is chosen over
 * an active one even when the active one comes first in the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt.Views
{
	public class GUIViewRegularEvents : GUIView
	{
		public IList<RegularEventItem> regularEvents
		{
			get
			{
				return ServerItems.GetItems<RegularEventItem>();
			}
		}

		public RegularEventItem eventWithRewards
		{
			get
			{
				return regularEvents.FirstOrDefault((RegularEventItem r) => r.hasRewards);
			}
		}

		public RegularEventItem activeEvent
		{
			get
			{
				return regularEvents.FirstOrDefault((RegularEventItem r) => r.started && !r.finished);
			}
		}

		public RegularEventItem awaitingRewardsEvent
		{
			get
			{
				return regularEvents.FirstOrDefault((RegularEventItem r) => r.shouldHaveRewards);
			}
		}

		public RegularEventItem notStartedEvent
		{
			get
			{
				return regularEvents.FirstOrDefault((RegularEventItem r) => !r.started);
			}
		}

		public RegularEventItem finishedEvent
		{
			get
			{
				return regularEvents.FirstOrDefault((RegularEventItem r) => r.finished);
			}
		}

		public RegularEventItem currentEvent
		{
			get
			{
				return eventWithRewards ?? awaitingRewardsEvent ?? finishedEvent ?? activeEvent ?? notStartedEvent;
			}
		}

		public bool hasCurrentRegularEvent
		{
			get
			{
				return currentEvent != null;
			}
		}
	}
}
