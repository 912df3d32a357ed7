/*
 * Two Unity components forward an event to a list of message delegates: each initializes its event
 * delegate in Awake, registers Send while enabled, unregisters it when disabled, and Send passes
 * the configured messages to MessageDelegateUtils.Invoke.
 */
using UnityEngine;

namespace Vellatix
{
    public class EventTranslator : MonoBehaviour
    {
        [SerializeField]
        private EventDelegate _event;

        [SerializeField, MessageDelegateSettings]
        private MessageDelegate[] _messages;

        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the event is initialized before the
        /// receiver is added.
        /// </summary>
        void Awake() {
            _event.Initialize();
        }

        void OnEnable() {
            _event.AddReceiver(Send);
        }

        /// <summary>
        /// Unregistering stops a disabled component from forwarding events.
        /// </summary>
        void OnDisable() {
            _event.RemoveReceiver(Send);
        }

        public void Send() {
            MessageDelegateUtils.Invoke(_messages);
        }
    }

    /// <summary>
    /// Works like EventTranslator, but listens to a StaticEventDelegate.
    /// </summary>
    public class StaticEventTranslator : MonoBehaviour
    {
        [SerializeField]
        private StaticEventDelegate _event;

        [SerializeField, MessageDelegateSettings]
        private MessageDelegate[] _messages;

        void Awake() {
            _event.Initialize();
        }

        void OnEnable() {
            _event.AddReceiver(Send);
        }

        void OnDisable() {
            _event.RemoveReceiver(Send);
        }

        public void Send() {
            MessageDelegateUtils.Invoke(_messages);
        }
    }
}
