/*
 * Creates one RankedLevelEntry per ranked level and reloads all of them from profile data. It also
 * claims a level's reward through a game-server command, whose callback shows the first unbought
 * reward from the current ride.
 */
using System.Linq;
using Vellatix.Json;

namespace Vellatix.Dirt {
	/// <summary>
	/// Модуль соревнований
	/// </summary>
	public class RankedLevels : PlayableModule<RankedLevelInfo, RankedLevelEntry> {
		public GameServerCommandInfo claimLevelRewardCommand;

		public static RankedLevelInfo[] levels {
			get {
				// CachedQueries stores the result under typeof(RankedLevels) as key; the filter
				// drops levels whose scene is disabled, while Init still creates entries for every
				// level.
				return CachedQueries.Query<object, RankedLevelInfo[]>(typeof(RankedLevels), t => {
					return
						DB.GetItems<RankedLevelInfo>()
						    .Where(i => i.sceneInfo.enabled)
							.ToArray();
				});
			}
		}

		protected override void Init() {
			foreach(var i in DB.GetItems<RankedLevelInfo>())
				AddItemEntry(new RankedLevelEntry(i));
		}

		public override void Reload(bool reset, ServerProfileData data) {
			// The reset flag is not used; each entry rereads its values from data.
			entries.ForEach(l => l.Reload(data));
		}

		public void ClaimLevelReward(RankedLevelInfo levelInfo) {
			var command = GameServer.instance.CreateCommand(claimLevelRewardCommand);
			// The server is told which level to pay out by the level's DB item name.
			command.data.Set("item", levelInfo.name);
			// The callback is set before start so it is in place when the command runs.
			command.callback = () => {
				var profileRewards = AppModules.GetInstance<ProfileRewards>();

				// Takes the first reward from the current ride for this level with no slot bought
				// yet; without one there is nothing to show.
				var currentRideReward = 
					profileRewards
						.currentRideRewards
						.FirstOrDefault(r =>  r.target == levelInfo && r.rewards.All(s => !s.bought));

				if (currentRideReward != null) {
					var target = new RewardTarget(currentRideReward, true);
					profileRewards.ShowRewards(target);
				}
			};
			command.start();
		}
	}
}
