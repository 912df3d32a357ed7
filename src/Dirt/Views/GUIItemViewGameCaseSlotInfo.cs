/*
 * View wrapper for one case slot. Each property looks up the slot's entry in the GameCases module
 * on every read and forwards to it. The three actions pass the slot to GameCases to pay, start an
 * unlock or claim the reward. canStartUnlock needs a case, no unlock in progress and the module's
 * own permission.
 */
namespace Vellatix.Dirt.Views {
	public class GUIItemViewGameCaseSlotInfo : GUIItemView {
		public GameCaseSlotInfo info { get { return GetItem<GameCaseSlotInfo>(); } }
		public GameCaseSlotEntry entry { get { return AppModules.GetInstance<GameCases>().GetSlotEntry(info); } }

		public GameCaseInfo caseInfo { get { return entry.gameCaseInfo; } }
		public bool hasCase { get { return caseInfo != null; } }
		public bool unlocking { get { return entry.unlocking; } }
		public float unlockProgress { get { return entry.unlockProgress; } }
		public float unlockTimeLeft { get { return entry.unlockTimeLeft; } }
		public float freeUnlockTimer { get { return !hasCase ? 0f : caseInfo.freeUnlockTimer; } }
		public bool unlocked { get { return entry.caseUnlocked; } }
		public bool canStartUnlock { get { return hasCase && !unlocking && AppModules.GetInstance<GameCases>().canStartUnlockSlot; } }
		public PaymentData unlockPrice { get { return entry.unlockPrice; } }

		public void PayAndUnlockSlot() {
			AppModules.GetInstance<GameCases>().PayAndUnlockSlot(info);
		}

		public void StartUnlockSlot() {
			AppModules.GetInstance<GameCases>().StartUnlockSlot(info);
		}

		public void ClaimSlotReward() {
			AppModules.GetInstance<GameCases>().ClaimCaseSlotReward(info);
		}
	}
}
