/*
 * Sets the shadow mode of every Light in the scene from the setting. It applies the mode again on
 * each scene show, so newly loaded lights follow it.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
public class ShadowSetting : AppSetting
{
    public LightShadows enabledMode = LightShadows.Soft;

    protected override void OnUpdateSetting()
    {
        this.UpdateShadows();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        Scenes.SceneShow += this.UpdateShadows;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        Scenes.SceneShow -= this.UpdateShadows;
    }

    private void UpdateShadows()
    {
        // FindObjectsOfType returns only active objects, so lights that become active later keep
        // their own mode until the next update.
        Light[] lights = FindObjectsOfType<Light>();
        LightShadows mode = this.info.boolean ? this.enabledMode : LightShadows.None;
        foreach (Light light in lights)
        {
            light.shadows = mode;
        }
    }
}
}
