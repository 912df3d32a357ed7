/*
 * Data source that holds a 0–1 value and exposes a position interpolated between from and to.
 * Setting the value notifies bound receivers only when it moves by more than 0.0001.
 */
#pragma warning disable 0649

using System;
using Vellatix.Binding;
using UnityEngine;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class GUIThumb : DataSource
    {
        public Vector3 from;

        public Vector3 to;

        [SerializeField]
        [Range(0, 1)]
        private float _value;

        public float value
        {
            get { return _value; }
            set
            {
                // The setter does not clamp, so code can store values outside the inspector's 0–1
                // range.
                if (Mathf.Abs(_value - value) > 0.0001f)
                {
                    _value = value;
                    OnDataChanged();
                }
            }
        }

        /// <summary>
        /// For example, value 0.25 between (0,0,0) and (100,0,0) gives (25,0,0).
        /// </summary>
        public Vector3 position { get { return Vector3.Lerp(from, to, _value); } }
    }
}
