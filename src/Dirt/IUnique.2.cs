/*
 * Contract for anything identified by a string name; several interfaces here extend it.
 */
namespace Vellatix.Dirt
{
    public interface IUnique
    {
        string name { get; }
    }
}
