/*
 * Form visibility flags: settled states use bits 1 and 2, transitional showing and hiding use 4
 * and 8.
 */
using UnityEngine;

namespace Vellatix
{
    [System.Flags]
    public enum GUIFormState
    {
        None = 0,

        Showed = 1 << 0,// (1)
        Hided = 1 << 1,// (2)

        Showing = 1 << 2,// (4)
        Hiding = 1 << 3,// (8)
    }
}
