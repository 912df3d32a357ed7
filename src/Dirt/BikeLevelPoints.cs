/*
 * Builds and owns the runtime state for bike point slots, stages and levels. Init walks every slot
 * definition returned by DB.GetItems. Each slot entry builds its own stage and level entries, and
 * the module indexes them by their info objects. Reload passes the server profile data down the
 * tree, from slot to stage to level. ReleaseStageReward asks the server to grant a stage reward
 * and passes any returned rewards on to ProfileRewards.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public class BikeLevelPoints : PlayableModule<BikePointLevelInfo, BikePointLevelEntry>
	{
		public GameServerCommandInfo releaseStageRewardCommand;
		
		/// <summary>
		/// Both maps are keyed by info object and filled only in Init, and Add throws if a stage
		/// info is reached twice.
		/// </summary>
		private Dictionary<BikePointSlotInfo, BikePointSlotEntry> _slots = new Dictionary<BikePointSlotInfo, BikePointSlotEntry> ();
		private Dictionary<BikePointStageInfo, BikePointStageEntry> _stages = new Dictionary<BikePointStageInfo, BikePointStageEntry> ();
		
		protected override void Init ()
		{
			foreach (BikePointSlotInfo info in DB.GetItems<BikePointSlotInfo>()) {
				
				BikePointSlotEntry slot = new BikePointSlotEntry (info);
				
				_slots.Add (info, slot);
				
				// The slot constructor has already created its stages and their levels, so at this
				// point they only need to be registered.
				foreach (BikePointStageEntry stage in slot.stages) {
					_stages.Add (stage.info, stage);
					
					foreach (BikePointLevelEntry level in stage.levels) {
						AddItemEntry (level);
					}
				}
			}
			
			
			// Stage linking looks up neighbouring stages through GetStageEntry, so it runs in a
			// separate pass after every slot's stages are in _stages.
			foreach (BikePointSlotEntry slot in _slots.Values) {
				slot.Initialize (this);
			}
			
		}
		
		public void ReleaseStageReward (BikePointStageInfo item)
		{
			ServerCommand cmd = GameServer.instance.CreateCommand (releaseStageRewardCommand);
			cmd.data.Set ("item", item);
			// The callback runs after the command finishes, and rewards are forwarded only when
			// the result flag is set.
			cmd.callback = () => {
				if (cmd.GetResultFlag ()) {
					ProfileRewards module = AppModules.GetInstance<ProfileRewards> ();
					module.GotFreeRewards (cmd.result.GetChildren<IDictionary<string, object>> ("rewards"));
				}
				
			};
			cmd.start ();
		}
		
		public void ShowSlotMenu (BikePointSlotInfo slotInfo)
		{
			
			// The slot info is passed to customStartLevelPopup as its argument.
			GUIPopups.instance.Show (customStartLevelPopup, ShowOptions.None, slotInfo);
		}
		
		public override void ShowPlayMenu (BikePointLevelInfo item)
		{
			// Any level's play request opens the menu of the slot that owns it.
			ShowSlotMenu (item.slotInfo);
		}
		
		public BikePointSlotEntry GetSlotEntry (BikePointSlotInfo item)
		{
			// Returns null for a slot info that Init never registered.
			return _slots.GetValue (item, null);
		}
		
		
		
		public BikePointStageEntry GetStageEntry (BikePointStageInfo item)
		{
			return _stages.GetValue (item, null);
		}
		
		public override void Reload (bool reset, ServerProfileData data)
		{
			// Each slot reads its own counters first and then cascades the reload to its stages
			// and levels.
			_slots.Values.ForEach ((BikePointSlotEntry e) => {
				e.Reload (data);
			});
		}
	}
}
