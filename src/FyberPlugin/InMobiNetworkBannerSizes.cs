/*
 * Predefined banner sizes tagged with the Inmobi network name, one static instance per supported
 * width and height pair.
 */
namespace FyberPlugin
{
    public class InMobiNetworkBannerSizes
    {
        /// <summary>
        /// Every size in this class shares this network name, so the same BannerSize under another
        /// class's name forms a different NetworkBannerSize.
        /// </summary>
        private const string NETWORK_NAME = "Inmobi";
        /// <summary>
        /// Field names give width and then height in the order passed to BannerSize, e.g.
        /// BANNER_168_28 is 168 wide and 28 high.
        /// </summary>
        public static readonly NetworkBannerSize BANNER_168_28 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(168, 28));
        public static readonly NetworkBannerSize BANNER_216_36 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(216, 36));
        public static readonly NetworkBannerSize BANNER_300_50 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(300, 50));
        public static readonly NetworkBannerSize BANNER_320_48 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(320, 48));
        public static readonly NetworkBannerSize BANNER_320_50 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(320, 50));
        /// <summary>
        /// It has the same 300 by 250 size as FacebookNetworkBannerSizes.RECTANGLE_HEIGHT_250, but
        /// the two differ in network name.
        /// </summary>
        public static readonly NetworkBannerSize BANNER_300_250 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(300, 250));
        public static readonly NetworkBannerSize BANNER_120_600 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(120, 600));
        public static readonly NetworkBannerSize BANNER_468_60 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(468, 60));
        public static readonly NetworkBannerSize BANNER_728_90 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(728, 90));
        public static readonly NetworkBannerSize BANNER_1024_768 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(1024, 768));
        public static readonly NetworkBannerSize BANNER_320_480 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(320, 480));
        public static readonly NetworkBannerSize BANNER_1280_800 = new NetworkBannerSize(NETWORK_NAME, new BannerSize(1280, 800));
    }
}
