/*
 * Smile item with a texture, a KeyCode and a required keyboard key.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
[DBTextureInfo]
public class SmileInfo : DBItem
{
    public KeyCode keyCode;

    [NotNullField]
    public KeyboardInputKeyInfo keyboardKey;
}
}
