/*
 * Contract exposing only a read-only enabled flag.
 */
using UnityEngine;

namespace Vellatix
{
    public interface IEnableable
    {
        bool enabled { get; }
    }
}
