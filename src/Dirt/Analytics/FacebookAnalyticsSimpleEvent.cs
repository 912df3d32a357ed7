/*
 * Facebook analytics event that adds no behaviour to its base class.
 */
namespace Vellatix.Dirt.Analytics
{
    public class FacebookAnalyticsSimpleEvent : FacebookAnalyticsEvent
    {
        public FacebookAnalyticsSimpleEvent()
        {
        }
    }
}
