/*
 * Layers clan interfaces on a shared id: short data adds name and logo, full data adds member
 * counts, country, rating and rating restriction, and the level and details variants add
 * experience progress or the member list.
 */
namespace Vellatix.Dirt
{
    public interface IClanData : IClanShortData, IServerItem
    {
        int memberCount { get; }
        int maxMemberCount { get; }
        CountryInfo country { get; }
        int ratingRestriction { get; }
        int rating { get; }
    }

    public interface IClanDataLevel : IClanData, IClanShortData, IServerItem
    {
        int level { get; }
        int exp { get; }
        int nextLevelExp { get; }
    }

    public interface IClanDataDetails : IClanData, IClanShortData, IServerItem
    {
        System.Collections.Generic.List<IClanMember> members { get; }
    }

    public interface IClanShortData : IServerItem
    {
        string name { get; }
        ClanLogoInfo logo { get; }
    }
}
