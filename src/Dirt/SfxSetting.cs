/*
 * Mutes sound effects when the setting's boolean is false.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;
using UnityEngine.Scripting;

namespace Vellatix.Dirt
{
public class SfxSetting : AppSetting
{
    protected override void OnUpdateSetting()
    {
        Sfx.mute = !this.info.boolean;
    }
}
}
