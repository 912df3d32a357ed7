/*
 * Module holding tutorial level entries and per-action usage counters, reloading both from server
 * profile data and pushing changed counters back. The current level is the first item that is both
 * uncompleted and unlocked, so levels are played in item order. SyncTutorialActions saves changed
 * local counters to item settings and sends the other changed counters in one server command whose
 * callback runs the sync again.
 */
namespace Vellatix.Dirt
{
	using System.Collections.Generic;
	using Vellatix.Json;
	using Vellatix.Server;
	using UnityEngine;

	public class Tutorial : PlayableModule<TutorialLevelInfo, TutorialLevelEntry>
	{
		public GameServerCommandInfo syncTutorialActionsCommand;

		/// <summary>
		/// Init adds one entry per TutorialActionInfo in the database; Dictionary.Add throws if the
		/// same info appears twice.
		/// </summary>
		private Dictionary<TutorialActionInfo, TutorialActionEntry> _tutorialActions =
			new Dictionary<TutorialActionInfo, TutorialActionEntry>();

		public TutorialLevelInfo currentTutorialLevel
		{
			get { return items.FirstOrDefault(l => CompletableUtils.IsUncompleted(l) && LocakableUtils.IsUnlocked(l)); }
		}

		protected override void Init()
		{
			foreach (var info in DB.GetItems<TutorialLevelInfo>())
			{
				AddItemEntry(new TutorialLevelEntry(info));
			}

			foreach (var info in DB.GetItems<TutorialActionInfo>())
			{
				_tutorialActions.Add(info, new TutorialActionEntry(info));
			}
		}

		public override void Reload(bool reset, ServerProfileData data)
		{
			entries.ForEach(l => l.Reload(data));
			_tutorialActions.Values.ForEach(a => a.Reload(reset, data));
		}

		public void StartNextTutorialLevel()
		{
			var item = currentTutorialLevel;
			if (item == null)
			{
				return;
			}

			Play(item, true);
		}

		/// <summary>
		/// With backToMap set, opens the map of the level's scene focused on its first uncompleted
		/// storyline level, which is null when all are done; otherwise returns null.
		/// </summary>
		public override Coroutine ExitFromRide(TutorialLevelInfo item)
		{
			var sceneInfo = item.sceneInfo;
			var levels = sceneInfo.GetStorylineLevels();
			if (item.backToMap)
			{
				var uncompletedLevel = levels.FirstOrDefault(l => CompletableUtils.IsUncompleted(l));
				return AppModules.GetInstance<GUIGame>().ShowMap(sceneInfo, uncompletedLevel);
			}

			return null;
		}

		public TutorialActionEntry GetActionEntry(TutorialActionInfo info)
		{
			return _tutorialActions.GetValue(info, null);
		}

		public void SyncTutorialActions()
		{
			SyncLocalActions(_tutorialActions.Values);
			SyncNotLocalActions(_tutorialActions.Values);
		}

		private void SyncLocalActions(ICollection<TutorialActionEntry> list)
		{
			foreach (var action in list)
			{
				if (action.changed && action.info.local)
				{
					action.SaveLocal();
				}
			}
		}

		private void SyncNotLocalActions(ICollection<TutorialActionEntry> list)
		{
			var gameServer = GameServer.instance;
			// Returns before building a request while the server reports this command as executed.
			if (gameServer.IsCommandExecuted(syncTutorialActionsCommand))
			{
				return;
			}

			var command = gameServer.CreateCommand(syncTutorialActionsCommand);
			var data = new List<IDictionary<string, object>>();
			foreach (var action in list)
			{
				// Sends only non-local entries whose current count differs from the synced count;
				// each change carries the item name and current count.
				if (!action.changed || action.info.local)
				{
					continue;
				}

				var change = command.data.CreateEmpty();
				change.Set("item", action.info.name);
				change.Set("count", action.currentUsageCount);
				data.Add(change);
			}

			// With no changes, no command is started and no callback is set, which ends the
			// callback loop.
			if (data.Any())
			{
				command.data.Set("changes", data);
				command.callback = SyncTutorialActions;
				command.start();
			}
		}
	}
}
