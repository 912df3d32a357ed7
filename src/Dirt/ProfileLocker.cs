/*
 * Abstract component that reports an item's current progress toward a lock. GetTargetType returns
 * typeof(DBItem) unless a subclass overrides it.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
    public abstract class ProfileLocker : MonoBehaviour
    {
        public virtual Type GetTargetType()
        {
            return typeof(DBItem);
        }

        public abstract int GetCurrentProgress(DBItem item);
    }
}
