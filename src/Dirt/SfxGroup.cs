/*
 * Plays random clips from a group through a pool of at most maxCount child audio sources, reusing
 * the oldest once the pool is full. Nothing plays while Sfx is muted, and a clip is skipped if it
 * played within minDelay seconds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class SfxGroup : MonoBehaviour
	{
		public AudioClip[] clips;
		public float volume = 1;
		public int maxCount = 5;
		public float minDelay = 0.1f;

		Dictionary<AudioClip, float> _timers = new Dictionary<AudioClip, float>();
		Queue<AudioSource> _sources = new Queue<AudioSource>();

		public bool CanPlayClip(AudioClip clip)
		{
			if (clip == null)
				return false;

			float lastPlayed;
			// Example: with minDelay 0.1, a clip played at time 5.0 can play again only once
			// Time.time exceeds 5.1.
			return (!_timers.TryGetValue(clip, out lastPlayed) || lastPlayed + minDelay < Time.time);
		}

		public void PlayRandom()
		{
			PlayRandomAtPoint(Vector3.zero);
		}

		public void PlayRandomAtPoint(Vector3 point)
		{
			PlayAtPoint(clips.RandomItem(), point);
		}

		public void PlayAtPoint(AudioClip clip, Vector3 point)
		{
			if (!Sfx.mute && CanPlayClip(clip))
			{
				_timers[clip] = Time.time;

				AudioSource source;
				if (_sources.Count >= maxCount)
				{
					// The oldest source is reused even while it is still playing, which cuts its
					// clip off.
					source = _sources.Dequeue();
				}
				else
				{
					GameObject sourceObject = new GameObject("AudioSource");

					sourceObject.transform.parent = transform;

					source = sourceObject.AddComponent<AudioSource>();
					source.maxDistance = 1500;
					source.spatialBlend = 0.8f;

					sourceObject.AddComponent<SfxMute>();
				}

				source.playOnAwake = false;
				source.transform.position = point;
				source.clip = clip;
				source.volume = volume;
				source.Play();

				_sources.Enqueue(source);
			}
		}
	}
}
