/*
 * Base for steps run when leaving a ride. Invoke starts the subclass's C_Invoke coroutine through
 * MonoBehaviourUtils with this component and returns the Coroutine, so callers can yield on it.
 */
using System.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public abstract class RideExitTarget : MonoBehaviour
	{
		public Coroutine Invoke()
		{
			return MonoBehaviourUtils.StartCoroutine(this, C_Invoke);
		}

		protected abstract IEnumerator C_Invoke();
	}
}
