/*
 * Builds a rider's ragdoll from its child rigidbodies and records each body's local pose and joint
 * link so the ragdoll can be reused. Every body with a collider gets the shared physic material
 * and a RiderBone pointing back at this ragdoll. Enabling restores the saved poses and joint
 * links, and disabling detaches the joints. A bone hit on anything outside the rider layer, fast
 * enough, plays a hit sound and starts a cry that does not overlap itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Vellatix.Dirt
{
	[RequireComponent(typeof(Rider))]
	public class RiderRagdoll : MonoBehaviour
	{
		public SfxGroup hitsSfx;

		[SerializeField] PhysicMaterial _material;
		[SerializeField] ParticleEmitter _dust;

		List<BodyPartData> _parts = new List<BodyPartData>();

		bool _isCrying = false;

		bool _initialized = false;
		RiderSfx _riderSfx;

		public Rider rider { get; private set; }

		void Awake()
		{
			_dust.emit = false;
			useGUILayout = false;
			_riderSfx = GetComponent<RiderSfx>();
			rider = GetComponent<Rider>();
		}

		void Start()
		{
			// Initialize may already have been called from outside before Start; the flag stops
			// the parts from being collected twice, which would add a second RiderBone per body
			// and duplicate entries.
			if (!_initialized)
				Initialize();
		}

		public void Initialize()
		{
			// Called without includeInactive, so only bodies on active children are found and
			// recorded.
			Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();

			foreach (Rigidbody body in bodies)
			{
				Collider collider = body.GetComponent<Collider>();

				if (collider)
				{
					collider.material = _material;

					RiderBone bone = body.gameObject.AddComponent<RiderBone>();

					bone.ragdoll = this;
				}

				// This local pose at initialization is the pose OnEnable puts the body back to on
				// each later enable.
				Transform transform = body.transform;

				CharacterJoint joint = body.GetComponent<CharacterJoint>();

				// The joint's connected body is saved because OnDisable clears it and OnEnable
				// needs the original to reattach.
				_parts.Add(new BodyPartData
				{
					body = body,
					transform = transform,
					position = transform.localPosition,
					rotation = transform.localRotation,
					joint = joint,
					connectedBody = joint != null ? joint.connectedBody : null
				});
			}

			_initialized = true;
		}

		public void OnBoneCollision(Collision coll)
		{
			if (coll.gameObject.layer != Layer.Rider)
			{
				// The squared relative speed is compared, so 4 means a speed above 2 units per
				// second, with no square root taken.
				if (coll.relativeVelocity.sqrMagnitude > 4)
				{
					hitsSfx.PlayRandomAtPoint(coll.transform.position);
					StartCry();
				}
			}
		}

		void StartCry()
		{
			if (!_isCrying)
				StartCoroutine(C_CryAndWait());
		}

		/// <summary>
		/// _isCrying stays true until the head audio has stopped or been disabled and a further 0.3
		/// s has passed, so hits in that window start no new cry.
		/// </summary>
		IEnumerator C_CryAndWait()
		{
			if (!_isCrying)
			{
				_isCrying = true;

				_riderSfx.Cry();

				while (!_riderSfx.headAudioReadyToPlay) yield return 0;

				yield return new WaitForSeconds(0.3f);

				_isCrying = false;
			}
		}

		void OnEnable()
		{
			if (_initialized)
			{
				foreach (BodyPartData part in _parts)
				{
					part.transform.localPosition = part.position;
					part.transform.localRotation = part.rotation;

					if (part.joint != null)
						part.joint.connectedBody = part.connectedBody;
				}
			}

			// Reset here because a coroutine stopped by deactivating the object never reaches the
			// line that clears the flag.
			_isCrying = false;
		}

		void OnDisable()
		{
			if (_initialized)
			{
				foreach (BodyPartData part in _parts)
				{
					if (part.joint != null)
						part.joint.connectedBody = null;
				}
			}
		}

		class BodyPartData
		{
			public Rigidbody body;
			public Transform transform;

			public Vector3 position;
			public Quaternion rotation;

			public CharacterJoint joint;
			public Rigidbody connectedBody;
		}
	}
}
