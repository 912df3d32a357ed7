/*
 * Lock progress for timer items is the whole seconds elapsed on the item's profile timer, rounded
 * down, so 12.9 seconds gives 12.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	public class ProfileLockerTimer : ProfileLocker {
		public override int GetCurrentProgress(DBItem item) {
			var entry = AppModules.GetInstance<ProfileTimers>().GetEntry((LockedTimerInfo)item);
			var result = Mathf.FloorToInt(entry.secondsElapsed);
			return result;
		}

		public override Type GetTargetType() => typeof(LockedTimerInfo);
	}
}
