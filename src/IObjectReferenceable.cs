/*
 * Exposes the Unity Object the implementer refers to as target.
 */
using UnityEngine;

namespace Vellatix
{
    public interface IObjectReferenceable
    {
        Object target { get; }
    }
}
