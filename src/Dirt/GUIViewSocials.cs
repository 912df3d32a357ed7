/*
 * Lists the social platforms from the database that ImplementationUtils reports as supported.
 */
using UnityEngine;
using static Vellatix.DB;

using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt
{
	public class GUIViewSocials : GUIView
	{
		private GameSocialPlatformInfo[] _platforms;

		public GameSocialPlatformInfo[] platforms
		{
			get { return _platforms; }
		}

		public bool hasPlatforms
		{
			get { return _platforms.Length > 0; }
		}

		protected override void OnShow()
		{
			// Filtered once on first show and kept for later shows; hasPlatforms reads this cached
			// array, so it relies on OnShow having run.
			if (_platforms == null)
			{
				_platforms = DB.GetItems<GameSocialPlatformInfo>().Where(ImplementationUtils.HasSupportedImplementation).ToArray();
			}
		}
	}
}
