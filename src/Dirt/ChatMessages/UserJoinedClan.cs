/*
 * A visible clan-join notice whose clan action does nothing.
 */
namespace Vellatix.Dirt.ChatMessages {
	public class UserJoinedClan : BaseUserMessage, IClanChatAction {
		void IClanChatAction.Action() { }
	}
}
