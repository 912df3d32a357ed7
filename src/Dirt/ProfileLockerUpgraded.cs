/*
 * Lock progress for upgradable items: 1 when the item is upgraded, otherwise 0.
 */
using System;

namespace Vellatix.Dirt {
	public class ProfileLockerUpgraded : ProfileLocker {
		public override int GetCurrentProgress(DBItem item) {
			return ((IUpgradable)item).IsUpgraded() ? 1 : 0;
		}

		public override Type GetTargetType() => typeof(IUpgradable);
	}
}
