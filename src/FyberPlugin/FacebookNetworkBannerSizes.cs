/*
 * Predefined banner sizes tagged with the FacebookAudienceNetwork name, each pairing that name
 * with width and height, e.g. BANNER_50 is 320 by 50.
 */
namespace FyberPlugin
{
    public class FacebookNetworkBannerSizes
    {
        private const string NETWORK_NAME = "FacebookAudienceNetwork";
	    public static readonly NetworkBannerSize BANNER_50 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(320, 50));
        public static readonly NetworkBannerSize BANNER_90 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(320, 90));
        public static readonly NetworkBannerSize RECTANGLE_HEIGHT_250 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(300, 250));
    }
}
