/*
 * Fires MessageSender components: the helpers walk an IMessageable's senders in order and call
 * Send on each non-null sender, with or without one argument. Null entries in the sequence are
 * skipped, but a null sequence makes the foreach throw NullReferenceException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix {
    public static class MessageSenderUtils {
        public static void SendMessage (this IMessageable messageable) {
            SendMessage (messageable.senders);
        }

        public static void SendMessage (IEnumerable<MessageSender> senders) {
            foreach (MessageSender sender in senders) {
                SendMessage (sender);
            }
        }

        public static void SendMessage (MessageSender sender) {
            // The variable's type is MessageSender, so this comparison uses Unity's overloaded
            // equality, and a destroyed sender is skipped as well.
            if (sender != null) {
                sender.Send ();
            }
        }

        public static void SendMessage (this IMessageable messageable, object arg) {
            SendMessage (messageable.senders, arg);
        }

        public static void SendMessage (IEnumerable<MessageSender> senders, object arg) {
            foreach (MessageSender sender in senders) {
                SendMessage (sender, arg);
            }
        }

        public static void SendMessage (MessageSender sender, object arg) {
            if (sender != null) {
                sender.Send (arg);
            }
        }
    }
}
