/*
 * Named loader that reloads from server profile data, with a reset flag.
 */
namespace Vellatix.Dirt
{
    public interface IProfileLoader
    {
        string name { get; }

        void Reload(bool reset, ServerProfileData data);
    }
}
