/*
 * Four application states; None comes first, so it is the default value.
 */
namespace Vellatix.Dirt
{
    public enum AppState
    {
        None,
        ServerConnecting,
        ServerDisconnected,
        Ready,
    }
}
