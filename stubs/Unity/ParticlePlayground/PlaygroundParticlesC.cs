// Stands in for the Particle Playground asset (ParticlePlayground.PlaygroundParticlesC): the
// particle system keeps its world object and manipulators; no particle is simulated.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
	public class PlaygroundParticlesC : MonoBehaviour
	{
		public WorldObject worldObject = new WorldObject();
		public List<ManipulatorObjectC> manipulators = new List<ManipulatorObjectC>();
	}

	[System.Serializable]
	public class WorldObject
	{
		public GameObject gameObject;
	}

	[System.Serializable]
	public class ManipulatorObjectC
	{
		public Transform transform;
	}
}
