/*
 * Chat item view that rebinds the message as ChatUserMessage, hiding the base property, and adds
 * its text.
 */
using Vellatix.Dirt.ChatMessages;

namespace Vellatix.Dirt.Views {
    public class GUIItemViewClanChatUserMessageData : GUIItemViewBaseChatMessageFromUser
    {
        public new ChatUserMessage messageData { get { return this.GetItem<ChatUserMessage>(); } }
        public string text { get { return messageData.text; } }
    }
}
