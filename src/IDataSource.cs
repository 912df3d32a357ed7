/*
 * Data source exposing an enabled flag and its DataEventReceivers.
 */
using UnityEngine;

namespace Vellatix
{
    public interface IDataSource
    {
        bool sourceEnabled { get; }
        DataEventReceivers receivers { get; }
    }
}
