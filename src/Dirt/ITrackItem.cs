/*
 * Declares a track piece by name, start and end offsets, length, and its Unity transform and
 * object.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

	public interface ITrackItem
    {
        string itemName { get; }
        Vector3 deltaStart { get; }
        Vector3 deltaEnd { get; }
        float length { get; }
        Transform transform { get; }
        GameObject gameObject {get;}
    }
}
