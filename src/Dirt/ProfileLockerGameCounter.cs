/*
 * Lock progress for game counter items is the counter's current count, passed through unchanged.
 */
using System;

namespace Vellatix.Dirt {
	public class ProfileLockerGameCounter : ProfileLocker {
		public override int GetCurrentProgress(DBItem item) {
			var value = ((GameCounterInfo)item).GetCount();
			return value;
		}

		public override Type GetTargetType() => typeof(GameCounterInfo);
	}
}
