/*
 * Mutes the attached AudioSource whenever Sfx disallows sound effects, and resyncs while enabled
 * on each Sfx.changed event.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	[RequireComponent(typeof(AudioSource))]
	public class MuteSfx : MonoBehaviour {
		AudioSource _audioSource;
		
		void Awake() {
			_audioSource = GetComponent<AudioSource>();
		}

		void OnEnable() {
			Sfx.changed += RefreshSettings;
			// Syncs at once, because changes made while the component was disabled were never
			// received.
			RefreshSettings();
		}

		void OnDisable() {
			Sfx.changed -= RefreshSettings;
		}

		public void RefreshSettings() {
			_audioSource.mute = !Sfx.allowed;
		}
	}
}
