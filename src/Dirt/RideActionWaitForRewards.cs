/*
 * Starts reward collection on the current RideReward, if one exists, and counts as executed while
 * it reports gettingRewards.
 */
namespace Vellatix.Dirt {
	/// <summary>
	/// Ждет получения наград
	/// </summary>
	public class RideActionWaitForRewards : AppAction {
		public override bool executed {
			get { return RideReward.instance != null && RideReward.instance.gettingRewards; }
		}
			
		protected override void OnStartAction() {
			var rideReward = RideReward.instance;
			if(rideReward != null) rideReward.GetRewards();
		}
	}
}
