/*
 * Contract exposing the ImplementationAppPlatforms value an implementation reports.
 */
using UnityEngine;

namespace Vellatix
{
    public interface IAppPlatformable
    {
        ImplementationAppPlatforms platforms { get; }
    }
}
