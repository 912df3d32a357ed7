/*
 * Defines clan member roles with spaced codes: member 0, moderator 5, owner 10.
 */
namespace Vellatix.Dirt
{

    public enum ClanMemberRoleCode
    {
        Member = 0,
        Moderator = 5,
        Owner = 10,
    }
}
