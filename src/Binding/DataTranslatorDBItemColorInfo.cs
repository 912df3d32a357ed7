/*
 * Loads a ColorInfo asset from the bound DBItem under a configurable key and exposes its color,
 * falling back to a default color when nothing loads. Every read calls DBUtils.Load again; no
 * result is cached.
 */
namespace Vellatix.Binding
{
    using UnityEngine;
    using Prototype;
    using Vellatix.Binding;

    // ------------------------------------------

    [AddComponentMenu("Data binding translators/DBItem color info")]
    public class DataTranslatorDBItemColorInfo : DataTranslatorDBItemValue
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public ColorInfo colorInfo
        {
            get
            {
                return DBUtils.Load<ColorInfo>(item, _key);
            }
        }

        public Color color
        {
            get
            {
                // colorInfo is read up to twice here, and each read loads again; white is the
                // fallback unless changed in the inspector.
                return colorInfo != null ? colorInfo.color : _defaultColor;
            }
        }   

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        string _key = "Color";

        [SerializeField]
        Color _defaultColor = Color.white;
    }
}
