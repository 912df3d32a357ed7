/*
 * Gathers the placement elements under this object, excluding those owned by a nested
 * PlacementPanel, sorts them by priority, and updates them in that order. MarkAsChanged batches
 * requests into one update at the end of the frame. A static set of enabled panels lets UpdateAll
 * refresh all of them, either immediately or deferred. A panel marked editor destroys itself when
 * the game is playing.
 */
#pragma warning disable 0649

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Vellatix
{
    [ExecuteInEditMode]
    public class PlacementPanel : MonoBehaviour
    {
        private readonly List<PlacementElement> _elements = new List<PlacementElement>();

        public bool                  editor;
        private bool                 _markedAsChanged;
        [NonSerialized]
        private bool                 _awaked;

        public ReadOnlyCollection<PlacementElement> elements { get { return _elements.AsReadOnly(); } }

        private void Awake()
        {
            if (Application.isPlaying && editor)
            {
                Destroy(this);
                return;
            }
            _awaked = true;
            FindComponents();
        }

        public void FindComponents()
        {
            GetComponentsInChildren(true, _elements);
            // IsParent keeps only elements whose nearest PlacementPanel ancestor is this one;
            // elements flagged editor are also dropped while playing.
            _elements.RemoveAll(u => IsParent(u.gameObject) == false || (Application.isPlaying && u.editor));
            _elements.Sort(u => u.priority);
            // Each element caches its references here, which is why elements added later need
            // another FindComponents call.
            _elements.ForEach(u => u.FindComponents());
        }

        public void UpdatePlacement()
        {
            _elements.ForEach(w => w.UpdatePlacement());
            // Clearing the flag also cancels a pending end-of-frame update, because that callback
            // checks the flag first.
            _markedAsChanged = false;
        }

        public void MarkAsChanged()
        {
            // The flag ensures only one callback is scheduled, however many times this is called
            // in a frame.
            if (!_markedAsChanged && gameObject.activeInHierarchy)
            {
                _markedAsChanged = true;
                this.WaitForEndOfFrame(() =>
                {
                    // Checked again because OnDisable or an immediate UpdatePlacement may have
                    // cleared the flag in the meantime.
                    if (_markedAsChanged)
                    {
                        UpdatePlacement();
                    }
                });
            }
        }

        private void OnEnable()
        {
            // Enabling schedules a refresh, so a newly shown panel lays out its elements.
            MarkAsChanged();
            _panels.Add(this);
        }

        private void OnDisable()
        {
            _markedAsChanged = false;
            _panels.Remove(this);
        }

        public bool IsParent(GameObject go)
        {
            // The search includes go itself, so an element on this panel's own object counts as a
            // child.
            var panel = go.GetComponentInParent<PlacementPanel>(true);
            return panel == this;
        }

        /// <summary>
        /// Holds only enabled panels: OnEnable adds a panel and OnDisable removes it.
        /// </summary>
        private static HashSet<PlacementPanel> _panels = new HashSet<PlacementPanel>();

        public static void UpdateAll(bool immediate)
        {
            if (immediate)
            {
                _panels.ForEach(p => p.UpdatePlacement());
            }
            else
            {
                _panels.ForEach(p => p.MarkAsChanged());
            }
        }
    }
}
