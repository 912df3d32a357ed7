/*
 * Next moves a GUIList's selection by delta items.
 */
using UnityEngine;
using System.Linq;

namespace Vellatix {
    public class GUIListSelectNext : MonoBehaviour
    {
        public GUIList list;
        public int delta = 1;
        public bool loop = true;

        public void Next() {
            var selected = list.selectedListItem;
            var items = list.currentListItems;

            // An empty list only logs. With no selection, the first item is chosen.
            if(!items.Any()) {
                Debug.Log("No elements in list", list);
                return;
            }

            if(!list.hasSelectedItem) {
                list.selectedListItem = items.First();
                return;
            }

            // With loop set, the index wraps through NormalizeIndex. Otherwise an out-of-range
            // move is ignored: with 3 items, item 2 selected and delta 1, the index is 3, so the
            // selection stays.
            int index = selected.index + delta;

            if(loop) {
                index = items.NormalizeIndex(index);
            }
            else {
                if(index < 0 || index >= items.Count) {
                    return;
                }
            }

            list.selectedListItem = items[index];
        }
    }
}
