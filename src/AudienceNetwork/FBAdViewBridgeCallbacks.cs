/*
 * Ad view callback signatures: public ones take no id, internal ones add a leading int uniqueId.
 */
namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
