/*
 * Contract for items that expose an identifying name.
 */
namespace Vellatix.Dirt {
    public interface IUnique {
        string name { get; }
    }
}
