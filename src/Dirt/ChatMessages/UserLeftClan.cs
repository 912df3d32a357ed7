/*
 * A visible clan-leave notice whose clan action does nothing.
 */
namespace Vellatix.Dirt.ChatMessages {
	public class UserLeftClan : BaseUserMessage, IClanChatAction {
		void IClanChatAction.Action() { }
	}
}
