/*
 * Creates one AppSetting prefab instance under this object for each AppSettingInfo in the
 * database, and looks the instances up by their info.
 */
using System.Collections.Generic;
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;
using UnityEngine.Scripting;

namespace Vellatix.Dirt
{
public class AppSettings : MonoBehaviour
{
    private Dictionary<AppSettingInfo, AppSetting> _settings =
        new Dictionary<AppSettingInfo, AppSetting>();

    private void Awake()
    {
        foreach (AppSettingInfo info in DB.GetItems<AppSettingInfo>())
        {
            // Dictionary.Add throws if the same info is listed twice.
            this._settings.Add(info, DBUtils.InstantiatePrefab<AppSetting>(info, this.transform));
        }
    }

    public AppSetting GetSetting(AppSettingInfo info)
    {
        return this._settings.GetValue(info, null);
    }
}
}
