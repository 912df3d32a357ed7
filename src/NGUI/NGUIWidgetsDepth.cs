/*
 * Assigns consecutive depths to every child widget, including inactive ones, in the order of their
 * depths at Init. The block starts at startDepth + layer × totalDepth, where layer comes from a
 * bound int property. For example, startDepth 10, totalDepth 5 and layer 2 give depths 20 to 24.
 * Depths are rewritten only when the layer value changes.
 */
#pragma warning disable 0649

using UnityEngine;
using System;
using System.Collections.Generic;
using Vellatix.Binding;

namespace Vellatix.NGUI
{
    public class NGUIWidgetsDepth : DataReceiver
    {
        private List<UIWidget> _widgets = new List<UIWidget>();

        public int startDepth;

        [Header("0 = Widgets count")]
        public int totalDepth;

        public PropertyDelegate depthProperty;

        /// <summary>
        /// Null until the first update, so the first received value is always applied.
        /// </summary>
        private int? _currentDepth;

        protected override bool Init()
        {
            GetComponentsInChildren(true, _widgets);
            // The sort happens once at Init, so later depth writes keep the original relative
            // order.
            _widgets.Sort(w => w.depth);
            if (totalDepth == 0)
            {
                // A zero total makes each block exactly as large as the number of widgets, so
                // adjacent layers do not overlap.
                totalDepth = _widgets.Count;
            }
            return depthProperty.Initialize<int>();
        }
        protected override IEnumerable<object> GetDataSources()
        {
            yield return depthProperty.GetTarget();
        }

        protected override void OnUpdateReceiver()
        {
            int layer = depthProperty.GetValue<int>();
            if (!_currentDepth.HasValue || _currentDepth.Value != layer)
            {
                _currentDepth = layer;
                int startLayer = startDepth + layer * totalDepth;
                for (int i = 0; i < _widgets.Count; i++)
                {
                    _widgets[i].depth = startLayer + i;
                }
            }
        }
    }
}
