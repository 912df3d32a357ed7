/*
 * Contract exposing the debug settings an object uses.
 */
using UnityEngine;

namespace Vellatix
{
    public interface IDebuggable
    {
        DebugSettings debugSettings { get; }
    }
}
