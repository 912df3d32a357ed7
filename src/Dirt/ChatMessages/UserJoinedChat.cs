/*
 * A hidden chat event whose action marks its user online in the ClanChat module.
 */
namespace Vellatix.Dirt.ChatMessages {
	public class UserJoinedChat : BaseUserMessage, IClanChatAction {
		public override bool invisible { get { return true; } }
		
		void IClanChatAction.Action() {
			ClanChat chat = AppModules.GetInstance<ClanChat>();
			chat.SetUserOnline(userId, true);
		}
	}
}
