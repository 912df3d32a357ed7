/*
 * Adds generated text entries to the loaded locale text. CustomLocalization creates one module
 * prefab per CustomLocalizationModuleInfo, sorted by priority. It then hands the locale dictionary
 * to every module in that order, on Awake and on each DBText.textLoaded event. Each module writes
 * its own keys into that dictionary. DBItemKeyLocalizationModule does this for every database item
 * of one type, using the module's own title text as the format. Modules also report the keys they
 * generate and the keys they need.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt.Text
{
    public class CustomLocalization : MonoBehaviour
    {
        private List<CustomLocalizationModule> _modules = new List<CustomLocalizationModule>();

        private void Awake()
        {
            var items = DB.GetItems<CustomLocalizationModuleInfo>();
            // Modules run in this order, so a later module overwrites any key an earlier one
            // wrote.
            var sortedItems = items.ToArraySorted(i => (i).priority);
            foreach (var info in sortedItems)
            {
                _modules.Add(info.InstantiatePrefab<CustomLocalizationModule>(transform));
            }
            // Called directly here because the subscription in OnEnable only catches later
            // reloads.
            OnTextReload();
        }

        public CustomLocalizationModule GetModule(CustomLocalizationModuleInfo info)
        {
            // Returns null when no module was created from that info.
            return _modules.FirstOrDefault(m => m.GetDBItem<CustomLocalizationModuleInfo>() == info);
        }

        private void OnEnable()
        {
            DBText.textLoaded += OnTextReload;
        }

        private void OnDisable()
        {
            DBText.textLoaded -= OnTextReload;
        }

        private void OnTextReload()
        {
            // Every module writes into this same dictionary in place.
            var text = DBText.GetLocales();
            _modules.ForEach(m => { m.LoadText(text); });
        }
    }

    public abstract class CustomLocalizationModule : MonoBehaviour
    {
        public abstract void LoadText(Dictionary<string, string> text);
        public virtual IEnumerable<string> GetDynamicKeys()
        {
            yield break;
        }

        public virtual IEnumerable<string> GetRequiredKeys()
        {
            yield break;
        }
    }

    [DBPrefab(typeof(CustomLocalizationModule))]
    public class CustomLocalizationModuleInfo : DBItem
    {
        public int priority;
    }

    public abstract class DBItemKeyLocalizationModule<TItem> : CustomLocalizationModule where TItem : class
    {
        public string textKey;
        protected abstract string GetItemText(TItem item, string format);
        /// <summary>
        /// When true, the module's own Title text is the format and its key is required. When
        /// false, the format is "{0}".
        /// </summary>
        public virtual bool requiredFormat { get { return true; } }
        public override IEnumerable<string> GetRequiredKeys()
        {
            if (requiredFormat)
            {
                // The key of this module's own Title text, which LoadText reads as the format.
                yield return DBText.GetTextKey(this.GetDBItem<DBItem>(), "Title");
            }
        }

        public string GetTextKey(TItem item)
        {
            return DBText.GetTextKey(item as DBItem, textKey);
        }

        public override IEnumerable<string> GetDynamicKeys()
        {
            // Uses the same item filter as LoadText, so the reported keys match the keys written.
            foreach (var item in DB.GetItems().SelectOfType<TItem>())
            {
                if (CanGetItemText(item))
                {
                    yield return GetTextKey(item);
                }
            }
        }

        public override void LoadText(Dictionary<string, string> text)
        {
            // For example, a title of "Stage {1}" with a subclass passing index + 1 for an item of
            // index 0 writes "Stage 1".
            string format = requiredFormat ? this.GetDBItem<DBItem>().GetTitle() : "{0}";
            foreach (var item in DB.GetItems().SelectOfType<TItem>())
            {
                if (CanGetItemText(item))
                {
                    // Replaces any existing value for the key, including loaded locale text.
                    text[GetTextKey(item)] = GetItemText(item, format);
                }
            }
        }

        protected virtual bool CanGetItemText(TItem item)
        {
            return true;
        }
    }

    public class GrindPointLocalizationModule : DBItemKeyLocalizationModule<GrindPointInfo>
    {
        public override bool requiredFormat { get { return false; } }
        protected override string GetItemText(GrindPointInfo item, string format)
        {
            // Copies the text stored under textKey on the grind point's level and ignores the
            // format.
            return DBText.GetText(item.levelInfo, textKey);
        }
    }

    public class RewardItemViaTypeLocalizationModule : DBItemKeyLocalizationModule<IRewardableItem>
    {
        public RewardItemType[] types;
        public override bool requiredFormat { get { return false; } }

        /// <summary>
        /// Requires the Title key of each listed type instead of the module's own title.
        /// </summary>
        public override IEnumerable<string> GetRequiredKeys()
        {
            foreach (var type in types)
            {
                yield return DBText.GetTextKey(type, "Title");
            }
        }

        protected override string GetItemText(IRewardableItem item, string format)
        {
            return item.type.GetTitle();
        }

        protected override bool CanGetItemText(IRewardableItem item)
        {
            // Only items whose type is listed get text, so an empty types array writes nothing.
            return types.Contains(item.type);
        }
    }

    public class StorylineLevelLocalizationModule : DBItemKeyLocalizationModule<StorylineLevelInfo>
    {
        protected override string GetItemText(StorylineLevelInfo item, string format)
        {
            // For example, format "{0} {1}" with level index 4 prints the scene title followed by
            // 5.
            return string.Format(format, item.sceneInfo.GetTitle(), item.index + 1);
        }
    }

    public class StorylineStageLocalizationModule : DBItemKeyLocalizationModule<StorylineStageInfo>
    {
        protected override string GetItemText(StorylineStageInfo item, string format)
        {
            return string.Format(format, item.packInfo.sceneInfo.GetTitle(), item.index + 1);
        }
    }

    public class UniqueInventoryItemLocalizationModule : DBItemKeyLocalizationModule<UniqueInventoryItemInfo>
    {
        public RewardItemType[] types;
        protected override string GetItemText(UniqueInventoryItemInfo item, string format)
        {
            // Only {0} is filled, with the target's title.
            return string.Format(format, item.target.GetTitle());
        }

        protected override bool CanGetItemText(UniqueInventoryItemInfo item)
        {
            return types.Contains(item.type);
        }
    }
}
