/*
 * Extends the item manager so each item's SyncComponent is loaded from the server profile and its
 * local changes are sent back with syncCommand. A full Load marks the components loaded and, with
 * autoSync, starts a push every forceSyncDelay seconds; login and important component changes also
 * trigger a push. ReportToServer sets a pending flag. A single coroutine loop then keeps sending
 * batches of changed components until no new request has arrived during a send.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Vellatix.Server;
using System.Collections.Generic;
using Vellatix.Json;
using System;

namespace Vellatix.Dirt
{
	public class SyncDBItemsManager<TItem, TCopmonent> : DBItemsManager<TItem, TCopmonent>, IProfileLoader
		where TItem : DBItem
		where TCopmonent : SyncComponent
	{
		public GameServerCommandInfo syncCommand;
		
		public bool autoSync = false;
		public float forceSyncDelay = 60f;
		
		private bool _needSync;
		private bool _syncing;
		private bool _loaded;
		
		#region Unity
		
		protected virtual void OnEnable ()
		{
			ServerProfile.loggedIn += OnLoggedIn;
			
			SyncComponent.syncComponentChanged += OnSyncComponentChanged;
		}
		
		protected virtual void OnDisable ()
		{
			ServerProfile.loggedIn -= OnLoggedIn;
			SyncComponent.syncComponentChanged -= OnSyncComponentChanged;
		}
		
		#endregion	
		
		#region ProfileProvider implementation
        
		public void Reload (bool reset, ServerProfileData data)
		{
			if (reset)
				Load(data);
			else Reload(data);
		}
		
		public virtual void Load (ServerProfileData data)
		{
			components.ForEach(c => c.Load(data));
			components.ForEach(c => c.loaded = true);
			
			_loaded = true;
			
			if (autoSync)
				this.RestartCoroutine(C_AutoSync);
		}
		
		public virtual void Reload (ServerProfileData data)
		{
			components.ForEach(c => c.Reload(data));
		}
		
		#endregion
		
		#region Callbacks
		
		private void OnLoggedIn ()
		{
			if (autoSync)
				ReportToServer();
		}
		
		#endregion
		
		public bool HasChanges ()
		{
			return components.Any(c => c.HasChanges());
		}
		
		public bool HasImportantChanges ()
		{
			return components.Any(c => c.isImportantToSync && c.HasChanges());
		}
		
		public Coroutine ReportToServer ()
		{
			var profile = AppModules.GetInstance<ServerProfile>();
			
			if (!profile.isLoggedIn || !HasChanges())
				return null;
			
			_needSync = true;
			// While a sync runs, the request only sets _needSync so the running loop makes another
			// pass, and the caller waits for that loop to end.
			return !_syncing ? StartCoroutine(C_ReportToServer()) : this.WaitWhile(s => s._syncing);
		}
		
		#region Private
		
		IEnumerator C_ReportToServer ()
		{
			_syncing = true;
			
			while (_needSync)
			{
				// Cleared before the batch is built, so a request that arrives during the send
				// schedules one more pass.
				_needSync = false;
				yield return 0;

				var command = GameServer.instance.CreateCommand(syncCommand);
				
				var allChanges = new List<IDictionary<string, object>>();
				
				foreach (var kvp in componetsByItems)
				{
					var component = kvp.Value;
					var itemInfo = kvp.Key;
					
					if (component.HasChanges())
					{
						// Each changed component adds one entry naming its item and carrying
						// whatever SaveChanges writes.
						var changes = command.data.CreateEmpty();
						changes.Set("item", itemInfo);
						
						component.SaveChanges(changes);
						
						allChanges.Add(changes);
					}
				}
				
				// When nothing has changed since the request, no command is sent.
				if (allChanges.Any())
				{
					command.data.Set("changes", allChanges);
					
					yield return command.start();
				}
				else yield return 0;
			}
			
			_syncing = false;
		}
		
		private void OnSyncComponentChanged (SyncComponent component)
		{
			// Changes before the first full Load, and changes from another manager's components,
			// are ignored.
			if (!autoSync || !components.Contains(component) || !component.isImportantToSync || !_loaded)
				return;
			
			ReportToServer();
		}
		
		IEnumerator C_AutoSync ()
		{
			while (true)
			{
				yield return new WaitForSeconds(forceSyncDelay);
				
				if (!_syncing)
					ReportToServer();
			}
		}

		#endregion
		
		#region IProfileLoader implementation

		string IProfileLoader.name { get { return this.name; } }
		
        #endregion
	}
}
