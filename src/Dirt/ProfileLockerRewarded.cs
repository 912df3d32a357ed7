using System;

namespace Vellatix.Dirt {
	public class ProfileLockerRewarded : ProfileLocker {
		private ProfileCompletedItems _module;
		
		private void Start() {
			_module = AppModules.GetInstance<ProfileCompletedItems>();
		}
		
		/// <summary>
		/// An uncompleted item gives 0; otherwise 1 once its reward is claimed.
		/// </summary>
		public override int GetCurrentProgress(DBItem item) {
			var e = ((IRewardableTarget)item).GetEntry();
			var c = item as ICompletable;
			
			if (c != null && c.IsUncompleted()) {
				return 0;
			}
			
			var rewarded = !e.hasReward;
			
			return rewarded ? 1 : 0;
		}

		public override Type GetTargetType() => typeof(IRewardableTarget);
	}
}
