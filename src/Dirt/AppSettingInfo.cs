/*
 * Setting database item tied to an AppSetting prefab, with Title text.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
[DBText("Title")]
[DBPrefab(typeof(AppSetting))]
public class AppSettingInfo : SettingInfo
{
}
}
