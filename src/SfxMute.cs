using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Mutes the AudioSource on its object while sound effects are off.
	/// </summary>
	public class SfxMute : MonoBehaviour
	{
		private AudioSource _source;

		private void Awake()
		{
			_source = GetComponent<AudioSource>();
		}

		private void OnEnable()
		{
			Sfx.changed += Refresh;
			Refresh();
		}

		private void OnDisable()
		{
			Sfx.changed -= Refresh;
		}

		private void Refresh()
		{
			if (_source != null)
			{
				_source.mute = !Sfx.allowed;
			}
		}
	}
}
