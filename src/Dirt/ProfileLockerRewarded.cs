/*
 * Lock progress for rewardable items: a completable item that is still uncompleted scores 0;
 * otherwise progress is 1 once the item's entry has no pending reward and 0 while one remains.
 */
using System;

namespace Vellatix.Dirt {
	public class ProfileLockerRewarded : ProfileLocker {
		private ProfileCompletedItems _module;
		
		private void Start() {
			_module = AppModules.GetInstance<ProfileCompletedItems>();
		}
		
		public override int GetCurrentProgress(DBItem item) {
			var entry = ((IRewardableTarget)item).GetEntry();
			var completable = item as ICompletable;
			
			if (completable != null && completable.IsUncompleted()) {
				return 0;
			}
			
			var rewarded = !entry.hasReward;
			
			return rewarded ? 1 : 0;
		}

		public override Type GetTargetType() => typeof(IRewardableTarget);
	}
}
