/*
 * Lazily builds a SocialBase for each platform that has a supported implementation, instantiating
 * that implementation's prefab under one persistent root object. Every public getter first
 * triggers this build, then reads the shared dictionary keyed by platform info.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Social
{
	/// <summary>
	/// The social platforms of this build: on first use one instance is created for each
	/// SocialPlatformInfo with a supported implementation, from that implementation's prefab.
	/// </summary>
	public static class SocialPlatforms
	{
		static readonly Dictionary<SocialPlatformInfo, SocialBase> _socials = new Dictionary<SocialPlatformInfo, SocialBase>();
		static GameObject _root;

		static void CheckSocials()
		{
			// The root doubles as the built flag; once it is destroyed, Unity's null check fails
			// and the platforms are rebuilt.
			if (_root != null)
			{
				return;
			}

			_root = new GameObject("Socials");
			Object.DontDestroyOnLoad(_root);
			// Drops entries left from an earlier, destroyed root.
			_socials.Clear();

			foreach (var info in DB.GetItems<SocialPlatformInfo>())
			{
				if (!ImplementationUtils.HasSupportedImplementation(info))
				{
					continue;
				}

				var implementation = ImplementationUtils.GetSupportedImplementationOrSelf(info);
				var social = DBUtils.InstantiatePrefab<SocialBase>(implementation, _root.transform);
				if (social != null)
				{
					_socials.Add(info, social);
				}
			}
		}

		public static IEnumerable<SocialBase> GetSocials()
		{
			CheckSocials();
			return _socials.Values;
		}

		public static SocialBase GetSocial(SocialPlatformInfo info)
		{
			SocialBase social;
			TryGetSocial(info, out social);
			return social;
		}

		public static bool TryGetSocial(SocialPlatformInfo info, out SocialBase social)
		{
			CheckSocials();
			social = null;
			// A null info returns false without reaching the dictionary, which would throw on a
			// null key.
			return info != null && _socials.TryGetValue(info, out social);
		}

		public static T GetSocialComponent<T>(SocialPlatformInfo info) where T : SocialComponent
		{
			var social = GetSocial(info);
			return social != null ? social.GetComponent<T>() : null;
		}
	}
}
