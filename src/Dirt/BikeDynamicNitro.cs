/*
 * Gives the bike a timed push when nitro input arrives and shows a visual effect for the same
 * span. C_Nitro sets usingNitro, raises nitroUsed and starts the effect routine with the same end
 * time. Until that time, it pushes every rigidbody under the bike's parent rigidbody on each fixed
 * step. It then clears the flag and raises nitroEffectFinished. Both routines measure real time,
 * so the time scale does not stretch them.
 */
using System;
using System.Collections;
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt
{
    /// <summary>
    /// Starts nitro boost effect.
    /// </summary>
    public class BikeDynamicNitro : MonoBehaviour, IBikeDynamicComponent
    {
        #region Events
        public static event Action<BikeDynamicNitro> nitroUsed;
        public static event Action<BikeDynamicNitro> nitroEffectFinished;
        #endregion

        #region Unity editor
        public AnimationCurve powerAttenuationCurve;
        public GameObject nitroEffectPrefab;
        public Vector3 vectorRotation;
		public bool nitroAvailable;
		public float effectLength = 1.5f;
		public float nitroPower = 15f;
		public float cooldown = 5f;
		#endregion

		#region Getters
        public bool usingNitro {get; private set;}
        #endregion

        #region Unity cycle
		public void DynamicUpdate(BikeDynamicInput input)
		{
            // StartCoroutine runs C_Nitro up to its first yield straight away, so usingNitro is
            // already true when this returns and a held nitro input does not start a second push.
            if(!usingNitro && nitroAvailable && input.nitro > 0f)
            {
                UseNitro(effectLength);
            }
        }

        /// <summary>
        /// Unlike DynamicUpdate, this starts a push without checking usingNitro or nitroAvailable.
        /// </summary>
        public void UseNitro(float length)
		{
			StartCoroutine(C_Nitro(length));
		}

        public void ShowNitroEffect(float effectEndAt)
        {
			StartCoroutine(C_NitroEffect(effectEndAt));
        }
		#endregion

		#region Gizmos
		protected void OnDrawGizmosSelected()
		{
			var rigidbody = GetComponentInParent<Rigidbody>();
			if(rigidbody == null)
			{
				return;
			}

			Gizmos.color = Color.blue;
			Gizmos.DrawRay(rigidbody.transform.position, rigidbody.transform.forward);
			
            Gizmos.color = Color.red;
            Quaternion rotation = Quaternion.Euler(vectorRotation);
			Gizmos.DrawRay(rigidbody.transform.position, rotation * rigidbody.transform.forward);
		}
		#endregion

		#region Routines
        IEnumerator C_NitroEffect(float effectEndAt)
        {
			var nitroEffect = ObjectUtils.Clone(nitroEffectPrefab);
            nitroEffect.transform.ResetPRS(transform);

            // Waits frame by frame until the end time passed in by C_Nitro, then removes the
            // clone, so the effect lasts exactly as long as the push.
            while(effectEndAt > Time.realtimeSinceStartup)
            {
                yield return 0;
            }

			nitroEffect.DestroySelf();
        }

		IEnumerator C_Nitro(float length)
		{
            usingNitro = true;

            float startedAt = Time.realtimeSinceStartup;
            float effectEndAt = startedAt + length;

            nitroUsed.SafeInvoke(this);
			var bikeRigidbody = GetComponentInParent<Rigidbody>();


            ShowNitroEffect(effectEndAt);

            // The body list is gathered once, when the push starts, so rigidbodies added during
            // the push are not pushed.
            var rigidbodies = bikeRigidbody.GetComponentsInChildren<Rigidbody>();
            while(effectEndAt > Time.realtimeSinceStartup)
            {
                float progress = powerAttenuationCurve.Evaluate(1f - Mathf.InverseLerp(startedAt, effectEndAt, Time.realtimeSinceStartup));

                // vectorRotation turns the bike's forward axis, the same direction drawn as the
                // red gizmo ray; with vectorRotation at zero and nitroPower 15, each body gets 15
                // units along forward on each fixed step.
                Quaternion rotation = Quaternion.Euler(vectorRotation);
                Vector3 imp = rotation * (bikeRigidbody.transform.forward * nitroPower);

                foreach(var r in rigidbodies)
                {
                    r.AddForce(imp, ForceMode.Force);
                }

                // Yielding WaitForFixedUpdate applies the force once per physics step, which
                // matches ForceMode.Force.
                yield return new WaitForFixedUpdate();
            }

            usingNitro = false;
            nitroEffectFinished.SafeInvoke(this);
		}
        #endregion
    }
}
