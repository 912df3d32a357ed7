/*
 * Loads a Texture2D from the bound DBItem under a configurable key, which defaults to "Icon".
 */
namespace Vellatix.Binding
{
    using UnityEngine;
    using Prototype;

    [AddComponentMenu("Data binding translators/DBItem texture 2D")]
    public class DataTranslatorDBItemTexture2D : DataTranslatorDBItemValue
    {
        // ------------------------------------------
        // PROPERTIES
        // ------------------------------------------

        public Texture2D texture
        {
            get
            {
                // The texture is loaded again on every read, never cached.
                return DBUtils.Load<Texture2D>(item, _key);
            }
        }

        // ------------------------------------------
        // INTERNAL
        // ------------------------------------------

        [SerializeField]
        string _key = "Icon";
    }
}
