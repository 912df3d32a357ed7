/*
 * Plays a random grunt or cry through the rider's head audio source, only when that source is
 * enabled and silent, so a new voice clip never cuts off one already playing.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RiderSfx : MonoBehaviour
	{
		[SerializeField] AudioSource _headAudio;

		[SerializeField] AudioClip[] _grunts;
		[SerializeField] AudioClip[] _cries;

		public bool headAudioReadyToPlay { get { return !_headAudio.isPlaying && _headAudio.enabled; } }

		public void Grunt()
		{
			PlayRandomClip(_grunts);
		}

		public void Cry()
		{
			PlayRandomClip(_cries);
		}

		void PlayRandomClip(AudioClip[] clips)
		{
			if (headAudioReadyToPlay)
			{
				AudioClip clip = clips.RandomItem();

				if (clip != null)
				{
					_headAudio.clip = clip;
					_headAudio.maxDistance = 2000;
					_headAudio.spatialBlend = 0.8f;
					_headAudio.Play();
				}
			}
		}
	}
}
