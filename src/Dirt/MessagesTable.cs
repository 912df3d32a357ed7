/*
 * On Send, invokes the messages of the first configured state whose bool property, optionally
 * inverted, is true, and skips the rest. Awake prepares every property for bool reads.
 */
#pragma warning disable 0649

using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class MessagesTable : MonoBehaviour
    {
        [Serializable]
        private class MessageState
        {
            public bool inverse;

            [PropertyDelegateSettings(typeof(object), typeof(bool))]
            public PropertyDelegate property;

            [MessageDelegateSettings]
            public MessageDelegate[] messages;

            /// <summary>
            /// XOR with inverse flips the result: a false property with inverse set counts as true.
            /// </summary>
            public bool value { get { return (property.Get<bool>()) ^ inverse; } }
        }

        [SerializeField]
        private MessageState[] _states;

        private void Awake()
        {
            _states.ForEach(s => s.property.Initialize<bool>());
        }

        public void Send()
        {
            foreach (var state in _states)
            {
                if (state.value)
                {
                    state.messages.Invoke();
                    // Stops at the first match, so array order sets the priority between states.
                    break;
                }
            }
        }
    }
}
