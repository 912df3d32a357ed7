/*
 * Module states from None through hiding and showing to Ready; None is the default.
 */
using UnityEngine;

namespace Vellatix
{
    public enum GUIModuleState
    {
        None = 0,
        Hiding,
        Showing,
        Ready,
    }
}
