/*
 * Declares the string id that the clan and user data interfaces inherit.
 */
namespace Vellatix.Dirt
{

    public interface IServerItem
    {
        string id { get; }
    }
}
