/*
 * Applies the language setting. The stored language item is used first, then the system language,
 * then defaultLanguage. The chosen language becomes DBText's current language and is written back
 * into the setting.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
public class LanguageSetting : AppSetting
{
    public SystemLanguage defaultLanguage;

    public SystemLanguage systemLanguage
    {
        get { return Application.systemLanguage; }
    }

    public LanguageInfo currentLanguage
    {
        get
        {
            return this.info.GetItem<LanguageInfo>() ?? this.GetDefaultLanguage();
        }
    }

    protected override void OnUpdateSetting()
    {
        LanguageInfo language = this.currentLanguage;
        if (language == null)
        {
            Debug.LogError("Current language is null");
        }

        DBText.currentLanguage = language;
        // Storing the resolved language means later reads find it through the first branch of
        // currentLanguage.
        this.info.item = language;
    }

    protected virtual LanguageInfo GetDefaultLanguage()
    {
        // Language items are looked up by the SystemLanguage enum name, for example English.
        LanguageInfo info = DB.GetItem<LanguageInfo>(this.systemLanguage.ToString());
        if (info == null)
        {
            return DB.GetItem<LanguageInfo>(this.defaultLanguage.ToString());
        }
        return info;
    }
}
}
