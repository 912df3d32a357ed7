/*
 * Server-backed regular event holding points, a start/finish/rewards schedule, milestones,
 * leaderboard data and global reward state. Init decodes the milestones and links each one back to
 * the event, then calls Reload to read the fields that change. Timing checks measure the stored
 * server times against SyncTime.serverTimer. The explicit interface members expose the event to
 * play, price, lock and leaderboard code, mostly by forwarding to the RegularEvents module.
 */
using Vellatix.Json;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Vellatix.Dirt
{
	public class RegularEventItem : ServerItem, IPlayableInfo, IPlayableScoreEntry, ILockable, IPriceable, IGameLeaderboardController
	{
		public string draftId;
		public RegularEventMilestone[] milestones;
		public DateTime startedAt;
		public DateTime finishedAt;
		public DateTime rewardsAt;
		public int points;
		public bool closed;
		public bool hasRewards;
		public RideSceneInfo sceneInfo;
		public readonly GameLeaderboardData leaderboardData;
		public readonly RegularEventGlobalRewardState globalReward;

		/// <summary>
		/// Both helpers receive this event before any JSON is read, and being readonly they are
		/// kept for the item's whole life.
		/// </summary>
		public RegularEventItem()
		{
			leaderboardData = new GameLeaderboardData(this);
			globalReward = new RegularEventGlobalRewardState(this);
		}
		
		public RegularEvents module {get { return AppModules.GetInstance<RegularEvents>(); }}

		/// <summary>
		/// Seconds left until each timestamp; zero or below means the moment has passed, which is
		/// what started, finished and shouldHaveRewards test.
		/// </summary>
		public float finishTimeLeft {get { return SyncTime.serverTimer.GetLeftSeconds(finishedAt); }}
		public float rewardsTimeLeft {get { return SyncTime.serverTimer.GetLeftSeconds(rewardsAt); }}
		public float startTimeLeft {get { return SyncTime.serverTimer.GetLeftSeconds(startedAt); }}


		public bool started {get { return startTimeLeft <= 0; }}
		public bool finished {get { return finishTimeLeft <= 0; }}
		public bool shouldHaveRewards {get { return rewardsTimeLeft <= 0; }}

		/// <summary>
		/// Picks the first milestone whose points exceed the current points, that is, the next one
		/// to reach. For example, thresholds 100, 250 and 500 with 250 points pick 500. Once every
		/// threshold is reached it falls back to the last milestone, and with no milestones it is
		/// null.
		/// </summary>
		public RegularEventMilestone currentMilestone
		{
			get { return milestones.FirstOrDefault(m => m.points > points) ?? milestones.LastOrDefault(); }
		}

		public override void Init(IDictionary<string, object> jsonObject)
		{
			base.Init(jsonObject);

			this.draftId = jsonObject.GetString("draftId", string.Empty);
			// Milestones are built only here, so Reload keeps the existing array; each milestone
			// gets this event as its parent.
			this.milestones = jsonObject.GetChildren<IDictionary<string, object>>("milestones").Select(JsonCodingUtils.CreateDecoding<RegularEventMilestone>).ToArray();
			milestones.ForEach(m => {m.parent = this;});
			// Reload runs last so that the shared fields are also read on the first load.
			Reload(jsonObject);
		}

		public override void Reload(IDictionary<string, object> jsonObject)
		{
			base.Reload(jsonObject);

			this.startedAt = jsonObject.GetDateTime("startedAt");
			this.finishedAt = jsonObject.GetDateTime("finishedAt");
			this.rewardsAt = jsonObject.GetDateTime("rewardsAt");
			this.sceneInfo = jsonObject.GetDBItem<RideSceneInfo>("scene");
			this.points = jsonObject.GetInt32("points");
			this.closed = jsonObject.GetBool("closed");
			// hasRewards depends only on whether a "rewards" key is present, not on what it
			// contains.
			this.hasRewards = jsonObject.ContainsKey("rewards");
		}

		#region IPlayableInfo
		ItemLockData[] ILockable.lockItems {get { return ArrayUtils.EmptyArray<ItemLockData>(); }}
		/// <summary>
		/// The price and pointsToComplete both follow currentMilestone, so they change when the
		/// points pass a threshold.
		/// </summary>
		PaymentData IPriceable.price {get { return currentMilestone.price; }}
		IPlayableInfo IPlayableBaseEntry.info {get { return this; }}
		int IPlayableBaseEntry.index {get { return 0; }}
		RideSceneInfo IPlayableBaseEntry.sceneInfo { get { return sceneInfo; } }
		/// <summary>
		/// Playable only inside the start-to-finish window, while the event is not closed and has
		/// no rewards yet.
		/// </summary>
		bool IPlayableBaseEntry.canPlay {get { return started && !finished && !closed && !hasRewards; }}
		int IPlayableBaseEntry.minBikePower {get { return 0; }}
		BikeInfo[] IPlayableBaseEntry.bikes {get { return BikeInfoUtils.sortedBikes; }}
		BikeInfo[] IPlayableBaseEntry.freeBikes {get { return ArrayUtils.EmptyArray<BikeInfo>(); }}
		bool IPlayableBaseEntry.useProfileBikeAndRider {get { return true; }}
		string IPlayableBaseEntry.title {get { return module.textItem.GetTitle(); }}
		IPriceable IPlayableBaseEntry.priceSource {get { return this; }}
		ILockable IPlayableBaseEntry.lockSource {get { return this; }}
		
		PointType IPlayableScoreEntry.pointType {get { return module.pointsType; }}
		int IPlayableScoreEntry.currentPoints {get { return points; }}
		int IPlayableScoreEntry.pointsToComplete {get { return currentMilestone.points; }}
		int[] IPlayableScoreEntry.pointsPerPlace {get { return ArrayUtils.EmptyArray<int>(); }}

		IPlayableModuleBase IPlayableInfo.GetModule() {return module;}
		#endregion

		#region IGameLeaderboardController
		GameLeaderboardData IGameLeaderboardController.leaderboardData {get { return leaderboardData; }}
		bool IGameLeaderboardController.loading {get { return module.leaderboardLoading; }}
		void IGameLeaderboardController.ReloadLeaderboard() {module.LoadLeaderboard(this);}
		void IGameLeaderboardController.ClearLeaderboard() {leaderboardData.Clear();}
		#endregion


	}
}
