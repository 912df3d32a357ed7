/*
 * Inventory view that shows owned items of the configured types grouped by quality. On first show
 * it caches the qualifying items and then lists only the qualities that have at least one owned
 * item. A quality must be selected to list its items, sorted by owned count.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewInventory : GUIView
    {
        [SerializeField]
        int _itemsPerRow = 5;
        [SerializeField]
        int _additiveRows = 1;
        public RewardItemType[] types;

        public ItemQuality[] qualities
        {
            get { return _qualities; }
        }

        /// <summary>
        /// Checks every inventory item of the configured types, without the gameRequiredCount
        /// filter that _items applies.
        /// </summary>
        public bool hasAnyItem
        {
            get
            {
                return DB.GetItems<InventoryItemInfo>()
                    .Where(i => types.Contains(i.type))
                    .Any(i => _profileInventory.GetInventoryItemEntry(i).count > 0);
            }
        }

        /// <summary>
        /// Setting this refreshes the view so that qualityItems is re-evaluated.
        /// </summary>
        public ItemQuality selectedQuality
        {
            get { return _selectedQuality; }
            set
            {
                _selectedQuality = value;
                OnBehaviourUpdated();
            }
        }

        /// <summary>
        /// Keeps owned entries of the selected quality and sorts them by descending count through a
        /// negated key. For example, counts 3 and 7 list the 7 first.
        /// </summary>
        public ReadOnlyCollection<InventoryItemInfo> qualityItems
        {
            get
            {
                return _items
                    .Where(i => i.quality == selectedQuality)
                    .Select(i => _profileInventory.GetInventoryItemEntry(i))
                    .Where(e => e.count > 0)
                    .ToArraySorted(e => -e.count)
                    .ToSelectionCollection(e => e.info)
                    .AsReadOnly();
            }
        }

        ItemQuality[] _qualities;
        InventoryItemInfo[] _items;
        ItemQuality _selectedQuality;

        ProfileInventory _profileInventory;

        protected override void OnShow()
        {
            _profileInventory = AppModules.GetInstance<ProfileInventory>();

            // Built once, on the first show: items with gameRequiredCount above zero whose type is
            // listed.
            if (_items == null)
            {
                _items = DB.GetItems<InventoryItemInfo>()
                    .Where(i => i.gameRequiredCount > 0)
                    .Where(i => types.Contains(i.type))
                    .ToArray();
            }

            OnRefresh();

            // Defaults to the first owned quality after the refresh, and stays null if nothing is
            // owned.
            if (_selectedQuality == null)
            {
                _selectedQuality = _qualities.FirstOrDefault();
            }
        }

        /// <summary>
        /// Qualities that have no owned item are dropped. The rest are ordered by index.
        /// </summary>
        protected override void OnRefresh()
        {
            _qualities = DB.GetItems<ItemQuality>()
                .Where(q => _items.Any(i => i.quality == q && _profileInventory.GetInventoryItemEntry(i).count > 0))
                .ToArraySorted(q => q.index);
        }
    }
}
