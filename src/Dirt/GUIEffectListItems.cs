/*
 * Passes this effect's progress on to every GUIFormEffect found under the items of the GUIList on
 * the same object. The cache is rebuilt on enable and on each list change, from all current items.
 * SetProgress then gives the same percent to each cached effect.
 */
using UnityEngine;

namespace Vellatix.Dirt {
    public class GUIEffectListItems : GUIEffect {
        private GUIList _list;
        private ComponentsCache<GUIFormEffect> _formEffects = new ComponentsCache<GUIFormEffect>();

        private void Awake() {
            Initialize();
        }

        protected override bool Initialize() {
            _list = GetComponent<GUIList>();
            return _list != null;
        }

        /// <summary>
        /// OnEnable uses _list, which Awake sets, so the GUIList must be present. Calling
        /// OnListChanged right away fills the cache without waiting for the first change.
        /// </summary>
        private void OnEnable() {
            _list.listChanged += OnListChanged;
            OnListChanged();
        }

        private void OnDisable() {
            _list.listChanged -= OnListChanged;
        }

        private void OnListChanged() {
            // The cache is cleared first so effects from removed items are dropped.
            _formEffects.Clear();

            foreach(var item in _list.currentListItems) {
                _formEffects.GetMoreComponentsInChildren(item, true);
            }
        }

        protected override void SetProgress(float percent) {
            for(int i = 0; i < _formEffects.Count; i++) {
                var effect = _formEffects[i].effect;
                // Every item effect is driven in the forward direction, whatever the caller's
                // direction was.
                effect.SetProgress(true, percent);
            }
        }
    }
}
