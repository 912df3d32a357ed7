using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// The background music: one looping source kept across scenes. mute is the Music setting;
	/// paused is set while something else needs silence (MusicUtils, during ads).
	/// </summary>
	public static class Music
	{
		private static AudioSource _source;
		private static bool _mute;
		private static bool _paused;

		public static bool mute
		{
			get { return _mute; }
			set
			{
				_mute = value;
				Refresh();
			}
		}

		internal static bool paused
		{
			get { return _paused; }
			set
			{
				_paused = value;
				Refresh();
			}
		}

		public static void ChangeMusic(AudioClip clip)
		{
			var source = GetSource();
			if (source.clip == clip)
			{
				return;
			}
			source.clip = clip;
			if (clip != null)
			{
				source.Play();
			}
			else
			{
				source.Stop();
			}
		}

		private static AudioSource GetSource()
		{
			if (_source == null)
			{
				var musicObject = new GameObject("Music");
				Object.DontDestroyOnLoad(musicObject);
				_source = musicObject.AddComponent<AudioSource>();
				_source.loop = true;
				_source.playOnAwake = false;
				Refresh();
			}
			return _source;
		}

		private static void Refresh()
		{
			if (_source != null)
			{
				_source.mute = _mute || _paused;
			}
		}
	}
}
