/*
 * Exposes the fixed SDK build version as a read-only static string.
 */
namespace AudienceNetwork
{
    public class SdkVersion
    {
        public static string Build { get { return "4.28.2"; } }
    }
}
