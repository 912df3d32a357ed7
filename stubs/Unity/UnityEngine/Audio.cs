// Stands in for the Unity engine (UnityEngine audio). Plain: no sound, Play/Stop keep isPlaying.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] float _length;

		public float length { get { return _length; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float maxDistance = 500f;
		public float time;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			time = 0f;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}
	}
}
