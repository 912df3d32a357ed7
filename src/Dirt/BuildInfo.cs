namespace Vellatix.Dirt
{
	/// <summary>
	/// One build of the app for a platform: its major version, which the server checks at login,
	/// its input modes and the screen aspect ratios it supports (zero or less means no bound).
	/// </summary>
	public class BuildInfo : DBItem
	{
		[NotNullField, DBItemMetaField]
		public AppPlatformInfo platformInfo;

		[DBItemMetaField]
		public int majorVersion;

		[NotNullField, DBItemMetaField]
		public PlatformInputModeInfo inputMode;

		[DBItemMetaField]
		public float minAspectRatio;

		[DBItemMetaField]
		public float maxAspectRatio;
	}
}
