/*
 * Component exposing a configured list of item locks as an ILockable, delegating lock checks to
 * the shared utility.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class CheckLockItems : MonoBehaviour, ILockable
	{
		public ItemLockData[] lockItems;

		public bool locked { get { return LocakableUtils.IsLocked(this); } }
		public bool unlocked { get { return LocakableUtils.IsUnlocked(this); } }
		ItemLockData[] ILockable.lockItems { get { return lockItems; } }
	}
}
