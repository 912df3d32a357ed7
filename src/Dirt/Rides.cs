/*
 * Generic base for modules that own a set of playable items. Subclasses register one entry per
 * item through AddItemEntry, and the module then starts rides through ServerMatchmaking, opens the
 * map and play popup, and looks up entries. Explicit IPlayableModuleBase members cast the untyped
 * info to TItem and forward to the typed virtual methods, so other code can drive any module
 * without knowing its types.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Vellatix.Json;
using Vellatix.Server;

namespace Vellatix.Dirt
{
	public abstract class PlayableModule<TItem, TEntry> : MonoBehaviour, IProfileLoader, IPlayableModuleBase
        where TEntry : IPlayableBaseEntry
        where TItem : IPlayableInfo
	{
		[NotNullField]
		public RideRoomInfo roomInfo;

		[NotNullField]
		public GameServerCommandInfo startRideCommand;

		[NotNullField]
		public GameServerCommandInfo finishRideCommand;

		public GameServerCommandInfo customClaimRewardSlotCommand;

		public GUIPopupInfo customStartLevelPopup;

		public bool canShowMenuIfLocked;

		[NotNullField]
		public PointType pointsType;

		/// <summary>
		/// Keyed by item; AddItemEntry is the only writer.
		/// </summary>
		private readonly Dictionary<TItem, TEntry> _items = new Dictionary<TItem, TEntry>();

		public ICollection<TEntry> entries { get { return _items.Values; } }
		public ICollection<TItem> items { get { return _items.Keys; } }

        RideRoomInfo IPlayableModuleBase.roomInfo { get { return roomInfo; } }

        GameServerCommandInfo IPlayableModuleBase.startRideCommand { get { return startRideCommand; } }
        GameServerCommandInfo IPlayableModuleBase.finishRideCommand { get { return finishRideCommand; } }
        GameServerCommandInfo IPlayableModuleBase.customClaimRewardSlotCommand { get { return customClaimRewardSlotCommand; } }
        GUIPopupInfo IPlayableModuleBase.customStartLevelPopup { get { return customStartLevelPopup; } }

        private void Awake() 
        {
            // Awake only forwards to Init, so subclasses override Init for setup instead of
            // declaring their own Awake.
            Init();
        }

		protected virtual void Init() 
		{

		}

		public abstract void Reload(bool reset, ServerProfileData data);

        protected void AddItemEntry(TEntry entry) 
        {
            // The key is the entry's own info cast to TItem; a second entry for the same item
            // makes Dictionary.Add throw.
            _items.Add((TItem)entry.info, entry);
        }

        /// <summary>
        /// force lets a ride start even while another level is still set.
        /// </summary>
        public virtual void Play(TItem item, bool force) 
        {
            Debug.Log("Play level: " + item);
            // The outcome comes back through OnPlayResult, which does nothing unless a subclass
            // overrides it.
            AppModules.GetInstance<ServerMatchmaking>().StartRide(GetItemEntry(item), force, OnPlayResult);
        }

        #region IPlayableModule

        protected virtual void OnPlayResult(bool result) 
        {

        }

		public virtual void OpenLink(TItem item) 
		{
			AppModules.GetInstance<GUIGame>().ShowMap(item);
			ShowPlayMenu(item);
		}

		public virtual void ShowPlayMenu(TItem item) 
		{
			var entry = GetItemEntry(item);

			// With canShowMenuIfLocked set, the popup opens even for locked items; otherwise only
			// unlocked ones get it.
			if (canShowMenuIfLocked || entry.lockSource.IsUnlocked()) 
			{
				AppModules.GetInstance<GUIGame>().ShowPlayPopup(item);
			}
		}

		public virtual Coroutine ExitFromRide(TItem item) 
		{
			// Returns the map coroutine so callers can yield until the map is shown.
			return AppModules.GetInstance<GUIGame>().ShowMap(item);
		}

		public virtual TEntry GetItemEntry(TItem item) 
		{
			// GetValue gets default(TEntry) as the fallback for items that were never registered.
			return _items.GetValue(item, default(TEntry));
		}

		IPlayableBaseEntry IPlayableModuleBase.GetItemEntry(IPlayableInfo info) 
		{
			return GetItemEntry((TItem)info);
		}

		void IPlayableModuleBase.Play(IPlayableInfo info) 
		{
			// The untyped route never forces, so it fails while another level is still set.
			Play((TItem)info, false);
		}

		void IPlayableModuleBase.OpenLink(IPlayableInfo info) 
		{
			OpenLink((TItem)info);
		}

		void IPlayableModuleBase.ShowPlayMenu(IPlayableInfo info) 
		{
			ShowPlayMenu((TItem)info);
		}

		Coroutine IPlayableModuleBase.ExitFromRide(IPlayableInfo info) 
		{
			return ExitFromRide((TItem)info);
		}

        string IProfileLoader.name { get { return name; } }

        #endregion
	}

	public static class PlayableUtils 
	{
		public static bool HasEnoughAttempts(this IPlayableEntry entry) 
		{
			// Example: with useAttempts false the entry always passes; with it true, 2 of 3
			// attempts passes and 3 of 3 fails.
			return !entry.useAttempts || (entry.currentAttempts < entry.maxAttempts);
		}
	}
}
