namespace Vellatix
{
	/// <summary>
	/// Platform support of DB items: an item that is IAppPlatformable is supported where its
	/// platforms say so, any other item everywhere.
	/// </summary>
	public static class ImplementationUtils
	{
		public static bool HasSupportedImplementation(this DBItem item)
		{
			IAppPlatformable platformable = item as IAppPlatformable;
			return platformable == null || platformable.platforms == null || platformable.platforms.Supported();
		}

		/// <summary>
		/// The item to use on this platform: an item is its own implementation.
		/// </summary>
		public static T GetSupportedImplementationOrSelf<T>(this T item) where T : DBItem
		{
			return item;
		}
	}
}
