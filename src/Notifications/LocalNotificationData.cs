namespace Vellatix.Notifications
{
	/// <summary>
	/// A notification shown seconds from now.
	/// </summary>
	public class LocalNotificationData
	{
		public int seconds;
		public string title;
		public string subtitle;
		public string tickerText;
		public string extraData;
	}
}
