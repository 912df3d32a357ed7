/*
 * Tracks completion of every database item implementing ICompletable and raises the static
 * itemCompleted event when one finishes. Awake maps each item to its entry. Each Reload checks the
 * entries snapshotted as uncompleted on the previous Reload, so the first Reload after Awake fires
 * nothing and a completion is seen only across two reloads.
 */
using Vellatix.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class ProfileCompletedItems : MonoBehaviour, IProfileLoader
    {
        public static event Action<ICompletable> itemCompleted;

        private readonly Dictionary<ICompletable, ICompletableEntry> _completableItems =
            new Dictionary<ICompletable, ICompletableEntry>();

        /// <summary>
        /// Entries that were not completed at the last Reload; the next Reload fires events only
        /// for these.
        /// </summary>
        private readonly List<ICompletableEntry> _uncompletedCache =
            new List<ICompletableEntry>();

        private List<ICompletable> _items = new List<ICompletable>();

        public ReadOnlyCollection<ICompletable> items
        {
            get { return _items.AsReadOnly(); }
        }

        private void Awake()
        {
            foreach (ICompletable item in DB.GetItems().SelectOfType<ICompletable>())
            {
                this._completableItems.Add(item, item.GetEntry());
            }
            this._items.SetItems(this._completableItems.Keys);
        }

        public ICompletableEntry GetEntry(ICompletable item)
        {
            return _completableItems.GetValue(item);
        }

        /// <summary>
        /// Raises the event for any entry of the last snapshot now completed, then snapshots the
        /// entries not yet completed. On reset nothing fires.
        /// </summary>
        public void Reload(bool reset, ServerProfileData data)
        {
            foreach (ICompletableEntry entry in this._uncompletedCache)
            {
                if (!reset && entry.completed)
                {
                    Debug.Log("Item completed: " + entry.info);
                    itemCompleted.SafeInvoke(entry.info);
                }
            }
            this._uncompletedCache.Clear();
            // Example: with A, B and C uncompleted at the last snapshot and only B now completed,
            // B's event fires and the new snapshot is A and C. On reset no event fires, but the
            // snapshot is still rebuilt.
            this._uncompletedCache.AddRange(
                this._completableItems.Values.
                Where(i => !i.completed)
            );
        }

        string IProfileLoader.name
        {
            get { return name; }
        }
    }
}
