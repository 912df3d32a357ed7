using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A platform the app is built for (a store, a device family). App picks the supported one with
	/// the lowest priority.
	/// </summary>
	public class AppPlatformInfo : DBItem
	{
		public int priority;

		/// <summary>
		/// The engine platforms this build runs on; empty means every one.
		/// </summary>
		public RuntimePlatform[] runtimePlatforms = new RuntimePlatform[0];

		public bool Supported()
		{
			return BuildSupported();
		}

		public bool BuildSupported()
		{
			return runtimePlatforms.Length == 0 || System.Array.IndexOf(runtimePlatforms, Application.platform) >= 0;
		}
	}
}
