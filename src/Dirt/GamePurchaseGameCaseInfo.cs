/*
 * Purchase entry whose target, returned by GetTarget, is a game case.
 */
namespace Vellatix.Dirt {
	public class GamePurchaseGameCaseInfo : GamePurchaseInfo {
		
		[DBItemMetaField]
		public GameCaseInfo target;
		
		public override DBItem GetTarget() {
			return target;
		}
		
	} // class GamePurchaseGameCaseInfo
} // namespace Vellatix.Dirt
