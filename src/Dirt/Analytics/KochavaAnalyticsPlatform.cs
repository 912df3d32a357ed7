/*
 * Forwards only DESIGN_EVENT analytics events to the Kochava tracker, sending just the event name;
 * other types return false as unhandled.
 */
namespace Vellatix.Dirt.Analytics
{
	public class KochavaAnalyticsPlatform : AnalyticsPlatform
	{
		protected override bool PlatformSendEvent(AnalyticsEventData eventData)
		{
			if(eventData.eventType == "DESIGN_EVENT")
			{
				SendDesignEvent(eventData);
				return true;
			}

			return false;
		}

		private void SendDesignEvent(AnalyticsEventData eventData)
		{
			Kochava.Tracker.SendEvent(eventData.eventName);
		}
	}
}
