/*
 * Marks the finish line. A bike that enters its trigger is reported to the ride at the end of that
 * frame, and when the ride signals that the local player finished, explosions and finish sounds
 * play here.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Vellatix.Dirt
{
	public class RideFinishPoint : MonoBehaviour
	{
		[SerializeField]
		private ParticleSystem[] _explodes;

		[SerializeField]
		private AudioClip[] _finishClips;

		private Transform _transform;

		public AudioClip[] clips;

		private void Awake()
		{
			_transform = transform;
			// Particles are stopped at load so they only play through OnLocalPlayerFinished.
			_explodes.ForEach(e => e.Stop());
		}

		public float positionZ
		{
			get { return _transform.position.z; }
		}

		private void OnTriggerEnter(Collider coll)
		{
			var bike = coll.GetComponentInParent<Bike>();
			if (bike != null)
			{
				// Finds the Bike anywhere up the collider's parent chain. The bike is checked
				// again after the deferral because it may have been destroyed in the meantime.
				MonoBehaviourUtils.WaitForEndOfFrame(this, () => LocalPlayerFinished(bike));
			}
		}

		private void LocalPlayerFinished(Bike bike)
		{
			if (bike != null)
			{
				Ride.instance.Finish(bike);
			}
		}

		private void OnEnable()
		{
			Ride.localPlayerFinished += OnLocalPlayerFinished;
		}

		private void OnDisable()
		{
			Ride.localPlayerFinished -= OnLocalPlayerFinished;
		}

		private void OnLocalPlayerFinished()
		{
			_explodes.ForEach(e => e.Play());
			SfxQueue.PlayClipAtPoint(clips, transform.position);
			SfxQueue.PlayClipAtPoint(_finishClips, transform.position);
		}
	}
}
