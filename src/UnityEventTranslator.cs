/*
 * Relays an EventDelegate to a serialized UnityEvent: while enabled, Send is registered as a
 * receiver and invokes the callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Vellatix {
	public class UnityEventTranslator : MonoBehaviour {
		[SerializeField]
		EventDelegate _event;
		[SerializeField]
		UnityEvent _callbacks;

		void Awake() {
			// Initialized in Awake, which Unity runs before OnEnable adds the first receiver.
			_event.Initialize();
		}

		void OnEnable() {
			_event.AddReceiver(Send);
		}

		void OnDisable() {
			_event.RemoveReceiver(Send);
		}

		public void Send() {
			if(_callbacks != null) _callbacks.Invoke();
		}
	}
}
