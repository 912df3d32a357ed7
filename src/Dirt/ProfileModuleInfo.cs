/*
 * DB prefab item that holds only an integer priority.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    [DBPrefab]
    public class ProfileModuleInfo : DBItem
    {
        public int priority;
    }
}
