/*
 * Builds user interfaces on a shared id: short data holds name and avatar, full data adds country
 * and rating, the clan variant adds clan data, and the details variant adds bike, rider, profile
 * and smile-pack data. An enum also lists track object kinds with codes 0 to 5.
 */
namespace Vellatix.Dirt
{
    public interface IUserData : IUserShortData, IServerItem
    {
        CountryInfo country { get; }
        int rating { get; }
    }

    public interface IUserDataClan : IUserShortData, IServerItem
    {
        IClanData clanData { get; }
    }

    public interface IUserDataDetails : IUserData, IUserShortData, IServerItem
    {
        BikeData bikeData { get; }
        RiderData riderData { get; }
        ProfileBackgroundInfo profileBackground { get; }
        ProfileAnimationInfo profileAnimation { get; }
        SmilePackInfo smilesPack { get; }

    }

    public interface IUserShortData : IServerItem
    {
        string name { get; }
        AvatarInfo avatar { get; }
        string avatarUrl { get; }
    }

    public enum TrackObjectType
    {
		None = 0,
        TrackStart = 1,
		TrackFinsih = 2,
		TrackItem = 3,
		TrackBackground = 4,
        Other = 5,
    }
}
