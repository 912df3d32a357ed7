using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Проверяет разблокировку предметов.
	/// </summary>
	public class CheckUnlocks : CheckItemEvents<ILockable>
	{
		/// <summary>
		/// См. базовый класс.
		/// </summary>
		public override bool IsItemChanged (ILockable item)
		{
			// An item counts as changed once unlocked, so the event fires on the reload where it
			// first becomes unlocked.
			return item.IsUnlocked ();
		}
	}
}
