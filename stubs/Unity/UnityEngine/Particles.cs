// Stands in for the Unity engine (UnityEngine.ParticleSystem and the legacy ParticleEmitter). Plain: settings kept, no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission;
		public float maxEmission;
		public Vector3 worldVelocity;
	}
}
