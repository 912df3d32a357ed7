/*
 * Sends its configured messages once after a random delay between minDelay and maxDelay. Each
 * StartDelay starts its own coroutine, so repeated calls queue several sends. StopDelay cancels
 * every pending one.
 */
namespace Vellatix.Dirt
{
	using System.Collections;
	using UnityEngine;

	public class RandomDelayMessage : MonoBehaviour
	{
		#region Variables

		public float minDelay;
		public float maxDelay;

		[MessageDelegateSettings(MessageDelegateMask.All)]
		public MessageDelegate[] messages;

		#endregion
		#region Methods

		public void StartDelay ()
		{
			this.StartCoroutine (this.C_Delay ());
		}

		public void StopDelay ()
		{
			this.StopAllCoroutines ();
		}

		private IEnumerator C_Delay ()
		{
			// The float overload treats both bounds as inclusive, e.g. 1 and 3 may yield 2.4.
			float delay = Random.Range (this.minDelay, this.maxDelay);
			float sendAt = Time.time + delay;
			// Checked once per frame against scaled game time, so the send happens on the first
			// frame at or after the deadline and follows Time.timeScale.
			while (Time.time < sendAt)
				yield return 0;
			this.Send ();
		}

		public void Send ()
		{
			MessageDelegateUtils.Invoke (this.messages);
		}

		#endregion
	}
}
