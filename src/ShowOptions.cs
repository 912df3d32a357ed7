/*
 * Show and hide option flags; Immediate sets both immediate bits (3), ForceImmediate adds Force
 * (7), and ForceHideImmediate is Force plus HideImmediate (6).
 */
using System;

namespace Vellatix
{
    [Flags]
    public enum ShowOptions
    {
        None = 0,
        ShowImmediate = 1 << 0,
        HideImmediate = 1 << 1,
        Force = 1 << 2,

        Immediate = ShowImmediate | HideImmediate,

        ForceImmediate = Force | Immediate,
        ForceHideImmediate = Force | HideImmediate,
    }
}
