using System;
using System.Collections.Generic;

namespace Vellatix.Social
{
	/// <summary>
	/// A social platform; its prefab (or that of its supported implementation) holds the
	/// SocialBase and its components.
	/// </summary>
	[DBPrefab(typeof(SocialBase))]
	public class SocialPlatformInfo : DBItem
	{
	}

	/// <summary>
	/// Something known to social platforms under its own key on each.
	/// </summary>
	public interface ISocialKeyable
	{
		string name { get; }

		IEnumerable<SocialPlatformKey> GetSocialKeys();
	}

	[Serializable]
	public class SocialPlatformKey
	{
		public SocialPlatformInfo platform;
		public string key;
	}
}
