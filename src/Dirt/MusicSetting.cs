/*
 * Mutes music when the setting's boolean is false, so true means music is on.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;
using UnityEngine.Scripting;

namespace Vellatix.Dirt
{
public class MusicSetting : AppSetting
{
    protected override void OnUpdateSetting()
    {
        Music.mute = !this.info.boolean;
    }
}
}
