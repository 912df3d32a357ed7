/*
 * Declares an overridable friend-invite hook that does nothing by default.
 */
namespace Vellatix.Social
{
	public partial class SocialFirends
	{
		public virtual void InviteFriends()
		{
		}
	}
}
