/*
 * Combines several bound progress values, each weighted by a size, into one overall progress and a
 * percentage. Init computes the total weight once as a fixed-point integer scaled by
 * ProgressAccuracy, and PrepareData sums each source's clamped progress times its weight in the
 * same fixed-point units. Only integer sums are compared, so tiny float movements below the
 * fixed-point resolution do not count as changes.
 */
namespace Vellatix.Binding
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Prototype;
    using System.Linq;

    // ------------------------------------------

    public class DataTranslatorProgressSum : DataTranslator
    {
        // Const

        // --------------------------------------

        public const int MaxPercent = 100;

        /// <summary>
        /// The fixed-point scale: a weight of 1 at full progress adds 10000 units.
        /// </summary>
        public const int ProgressAccuracy = 10000;

        // ------------------------------------------

        [System.Serializable]
        public class ProgressSource
        {
            [PropertyDelegateSettings(typeof(IDataSource), typeof(float))]
            public PropertyDelegate property;

            /// <summary>
            /// Relative weight of this source in the total; weights are summed in Init.
            /// </summary>
            public float size;
        }

        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public float progress
        {
            get
            {
                // Ratio of the summed units to the total; InverseLerp clamps it to 0..1 and
                // returns 0 when the total is 0.
                return Mathf.InverseLerp(0, _maxProgress, _progressValue);
            }
        }

        public int percent
        {
            get
            {
                // 0.4375 progress becomes 43.75 and rounds to 44.
                return Mathf.RoundToInt(progress * MaxPercent);
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        public ProgressSource[] progressProperties;

        int _progressValue;

        int _maxProgress;

        // ------------------------------------------

        protected override bool Init()
        {
            // Computed once here; weights 0.5 and 1.5 sum to 2.0, giving 20000 units. Changing
            // sizes later does not update this total.
            _maxProgress = Mathf.FloorToInt(progressProperties.Sum(p => p.size) * ProgressAccuracy);

            // Every source's delegate must initialize; an empty array passes.
            return progressProperties.All(p => p.property.Initialize<float>());
        }

        // ------------------------------------------

        float GetPropertyProgress(PropertyDelegate property)
        {
            return PropertyDelegateUtils.Get<float>(property);
        }

        // ------------------------------------------

        protected override void PrepareData(ref bool changed)
        {
            int progress = 0;

            foreach (var source in progressProperties)
            {
                // Clamping to 0..1 keeps a source that overshoots from adding more than its
                // weight.
                float part = Mathf.Clamp01(GetPropertyProgress(source.property));

                // Part 1 at size 0.5 adds 5000 and part 0.25 at size 1.5 adds 3750, giving 8750 of
                // 20000, which is 0.4375.
                progress += Mathf.FloorToInt(ProgressAccuracy * part * source.size);
            }

            if (progress != _progressValue)
            {
                _progressValue = progress;
                changed = true;
            }
        }

        // ------------------------------------------

        protected override IEnumerable<object> GetDataSources()
        {
            // One target per source, in array order.
            return progressProperties.Select(p => p.property.GetTarget());
        }

        // ------------------------------------------
    }
}
