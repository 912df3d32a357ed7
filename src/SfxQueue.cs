using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Plays one-shot sound effects at points on a few shared audio sources, reused oldest first.
	/// </summary>
	public static class SfxQueue
	{
		private const int maxSources = 8;

		private static readonly Queue<AudioSource> _sources = new Queue<AudioSource>();
		private static GameObject _root;

		/// <summary>
		/// Plays one of the clips, picked at random.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip[] clips, Vector3 position)
		{
			if (clips != null && clips.Length > 0)
			{
				PlayClipAtPoint(clips[Random.Range(0, clips.Length)], position);
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip == null || Sfx.mute)
			{
				return;
			}
			var source = GetSource();
			source.transform.position = position;
			source.clip = clip;
			source.Play();
			_sources.Enqueue(source);
		}

		private static AudioSource GetSource()
		{
			if (_root == null)
			{
				_root = new GameObject("SfxQueue");
				Object.DontDestroyOnLoad(_root);
				_sources.Clear();
			}
			if (_sources.Count >= maxSources)
			{
				return _sources.Dequeue();
			}
			var sourceObject = new GameObject("AudioSource");
			sourceObject.transform.parent = _root.transform;
			var source = sourceObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			sourceObject.AddComponent<SfxMute>();
			return source;
		}
	}
}
