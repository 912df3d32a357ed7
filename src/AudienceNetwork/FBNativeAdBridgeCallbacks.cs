/*
 * Native ad callback signatures, paired as public ones without an id and internal ones with a
 * leading uniqueId, plus a validation callback reporting a bool.
 */
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
    public delegate void FBNativeAdHandlerValidationCallback(bool success);
}
