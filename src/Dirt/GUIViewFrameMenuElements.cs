/*
 * Holds a serialized list of frame menu entries and exposes it through a getter.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class GUIViewFrameMenuElements : GUIView
    {
        [SerializeField]
        GUIFrameMenuElementInfo[] _elements;
        public GUIFrameMenuElementInfo[] elements => _elements;
    }
}
