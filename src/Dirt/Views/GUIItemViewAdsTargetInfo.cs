/*
 * Exposes an ads target item to the UI. Its readiness, cooldown and reward come from AdsManager,
 * which is fetched in OnUpdateItem, so those properties need that call to have run first. ShowAds
 * builds a server command for the target, optionally attaches a callback that shows the rewards it
 * yields, and hands both to GameAds.
 */
using Vellatix.Dirt.Ads;
using Vellatix.Json;
using Vellatix.Server;
using UnityEngine;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewAdsTargetInfo : GUIDBItemView
	{
		private AdsManager _manager;
		public bool dontShowRewardsOnClaim;

		public AdsTargetInfo targetInfo {
			get { return GetItem<AdsTargetInfo>(); }
		}

		public AdsTargetEntry targetEntry {
			get { return _manager.GetTargetEnrty (targetInfo); }
		}

		public bool attemptReady {
			get { return targetEntry.canUseAttempt; }
		}

		public bool hasAdsModule {
			get { return _manager.hasRewardedAdsModule; }
		}

		public bool canUse {
			get { return attemptReady && isReady; }
		}

		public bool isReady {
			get { return _manager.IsReady (targetInfo); }
		}

		public float cooldownLeft {
			get { return targetEntry.cooldownLeft; }
		}

		public DBItem rewardInfo {
			get { return targetInfo.rewardInfo; }
		}

		public bool hasReward {
			get { return rewardInfo != null; }
		}

		/// <summary>
		/// Запускает показ рекламы в ручную
		/// </summary>
		public void ShowAds ()
		{
			ServerCommand cmd = GameServer.instance.CreateCommand (targetInfo.commandInfo);
			cmd.data.Set ("item", targetInfo.name);

			if (!dontShowRewardsOnClaim) {
				// The callback builds a reward target from the same command and shows it only when
				// it exists and has at least one slot.
				cmd.callback = () => {
					ProfileRewards rewards = AppModules.GetInstance<ProfileRewards> ();

					RewardTarget target = rewards.CreateFreeRewardTarget (cmd);
					if (target != null && target.slots.Any ()) {
						rewards.ShowRewards (target);
					}
				};
			}

			AppModules.GetInstance<GameAds> ().ShowAds (targetInfo, cmd);
		}

		protected override void OnUpdateItem ()
		{
			_manager = AppModules.GetInstance<AdsManager> ();
		}
	}
}
