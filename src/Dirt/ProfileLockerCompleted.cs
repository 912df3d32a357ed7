/*
 * Locker for ICompletable items: progress is 1 once the item's entry reports completed, otherwise
 * 0.
 */
using System;

namespace Vellatix.Dirt {
	public class ProfileLockerCompleted : ProfileLocker {
		public bool inverse;

		public override int GetCurrentProgress(DBItem item) {
			var entry = ((ICompletable)item).GetEntry();
			var completed = entry.completed;
			
			return completed ? 1 : 0;
		}

		public override Type GetTargetType() => typeof(ICompletable);
	}
}
