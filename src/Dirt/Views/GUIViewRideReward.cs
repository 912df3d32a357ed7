/*
 * View over the current ride's reward module, which is captured when the view is shown.
 */
namespace Vellatix.Dirt.Views {
	public class GUIViewRideReward : GUIView {
		RideReward _module;
		
		public RideReward module { get { return _module; } }
		
		/// <summary>
		/// Stays disabled until OnShow has captured a module, so the properties below are not read
		/// while it is null.
		/// </summary>
		public override bool sourceEnabled { get {
				return base.sourceEnabled && module != null;
			} }
		
		protected override void OnShow() {
			_module = Ride.GetModule<RideReward>();
		}
		
		public bool hasReward { get { return module.hasReward; } }
		public bool loading { get { return module.gettingRewards; } }
		
		public GameCaseInfo rewardGameCaseInfo { get { return module.gameCaseInfo; } }
		public bool hasCase { get { return rewardGameCaseInfo != null; } }
		
		/// <summary>
		/// Checks the global GameCases module, not the ride's own state.
		/// </summary>
		public bool hasEmptyCaseSlots { get { return AppModules.GetInstance<GameCases>().hasEmptySlot; } }
	} // class GUIViewRideReward
} // namespace Vellatix.Dirt.Views
