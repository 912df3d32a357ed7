/*
 * Player state of one case slot: the case it holds, whether its free unlock timer is running and
 * when that timer started, all reloaded from profile data. Progress and time left compare
 * server-synced elapsed seconds with the case's freeUnlockTimer. The instant-unlock price falls
 * linearly with progress and is rewritten into one reused PaymentData on every read.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	public class GameCaseSlotEntry : DBItemEntry<GameCaseSlotInfo> {
		public GameCaseInfo gameCaseInfo;
		public bool unlocking;
		public DateTime unlockStartedAt;

		public GameCaseSlotEntry(GameCaseSlotInfo info) : base(info) {
			_unlockPrice = new PaymentData();
		}

		private PaymentData _unlockPrice;

		#region Helpers

		public bool hasCase { get { return gameCaseInfo != null; } }
		public bool caseUnlocked { get { return unlockProgress >= 1f; } }
		
		public float unlockTimeElapsed { get { return SyncTime.GetElapsedSeconds(unlockStartedAt); } }
		
		public float unlockProgress {
			get { return !hasCase || !unlocking ? 0f : Mathf.InverseLerp(0f, gameCaseInfo.freeUnlockTimer, unlockTimeElapsed); }
		}
		
		public float unlockTimeLeft {
			get { return !hasCase || !unlocking ? 0f : Mathf.Max(0f, gameCaseInfo.freeUnlockTimer - unlockTimeElapsed); }
		}
		
		public PaymentData unlockPrice {
			get {
				RefreshPrice();
				// Every caller gets the same object, so a reference they keep changes on the next
				// read.
				return _unlockPrice;
			}
		}

		private void ResetPrice() {
			_unlockPrice.gameResource = null;
			_unlockPrice.count = 0;
		}

		private void RefreshPrice() {
			if (hasCase) {
				PaymentData price = gameCaseInfo.unlockFullPrice;
				_unlockPrice.gameResource = price.gameResource;
				// For example, a full price of 10 at progress 0.25 lerps to 7.5 and rounds up to
				// 8; the price reaches 0 only at full progress.
				_unlockPrice.count = Mathf.CeilToInt(Mathf.Lerp(price.count, 0, unlockProgress));
			} else {
				ResetPrice();
			}
		}

		public void Reload(ServerProfileData data) {
			gameCaseInfo = data.GetDBItem<GameCaseInfo>(GetItemKey("case"));
			unlocking = data.GetBool(GetItemKey("unlocking"), false);
			unlockStartedAt = data.GetDateTime(GetItemKey("unlockStartedAt"));
		}

		#endregion
	}
}
