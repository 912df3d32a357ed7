/*
 * Base component for one app setting. On Awake it finds its AppSettingInfo item, and on Start, or
 * whenever that item raises settingChanged, it calls OnUpdateSetting, which subclasses override to
 * apply the value. It listens for settingChanged only while the component is enabled.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;
using UnityEngine.Scripting;

namespace Vellatix.Dirt
{
public class AppSetting : MonoBehaviour
{
    private AppSettingInfo _info;

    private bool _updating;

    public AppSettingInfo info
    {
        get { return this._info; }
    }

    private void Awake()
    {
        this._info = DBUtils.GetDBItem<AppSettingInfo>(this);
        this.Init();
    }

    protected virtual void Init()
    {
    }

    private void Start()
    {
        this.UpdateSetting();
    }

    protected virtual void OnEnable()
    {
        SettingInfo.settingChanged += this.OnSettingChanged;
    }

    protected virtual void OnDisable()
    {
        SettingInfo.settingChanged -= this.OnSettingChanged;
    }

    private void OnSettingChanged(SettingInfo info)
    {
        if (info == this._info)
        {
            this.UpdateSetting();
        }
    }

    public void UpdateSetting()
    {
        // The flag blocks re-entry when applying the setting changes it again and raises
        // settingChanged during the update.
        if (!this._updating)
        {
            this._updating = true;
            this.OnUpdateSetting();
            this._updating = false;
        }
    }

    protected virtual void OnUpdateSetting()
    {
    }
}
}
