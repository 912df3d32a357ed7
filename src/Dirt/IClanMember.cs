/*
 * Declares a clan member linking a role to both clan data and user data.
 */
namespace Vellatix.Dirt
{

    public interface IClanMember
    {
        string id { get; }
        ClanMemberRoleCode role { get; }
        IClanData clanData { get; }
        IUserData userData { get; }
    }
}
