using System;

namespace Vellatix
{
	/// <summary>
	/// The sound effects switch (the Sfx setting sets mute); changed tells the audio sources.
	/// </summary>
	public static class Sfx
	{
		public static event Action changed;

		private static bool _mute;

		public static bool mute
		{
			get { return _mute; }
			set
			{
				if (_mute != value)
				{
					_mute = value;
					CommonUtils.SafeInvoke(changed);
				}
			}
		}

		public static bool allowed
		{
			get { return !_mute; }
		}
	}
}
