/*
 * Picks the active language, stores it back into the setting and hands it to DBText for text
 * lookups.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class LanguageSettins : AppSetting {
		public SystemLanguage defaultLanguage;
		
		public SystemLanguage systemLanguage { get { return Application.systemLanguage; } }
		/// <summary>
		/// Uses the language stored in the setting, falling back to GetDefaultLanguage when none is
		/// stored.
		/// </summary>
		public LanguageInfo currentLanguage { get { return info.GetItem<LanguageInfo>() ?? GetDefaultLanguage(); } }

		protected override void OnUpdateSetting () {
			var language = currentLanguage;
			if(language == null) Debug.LogError("Current language is null");
			
			DBText.currentLanguage = language;
			info.item = language;
		}
    
		protected virtual LanguageInfo GetDefaultLanguage() {
			// Looks up a LanguageInfo named by the device language's enum name, such as "English";
			// if there is none, it tries defaultLanguage, which can also give null.
			var language = DB.GetItem<LanguageInfo>(systemLanguage.ToString());
			return language == null ? DB.GetItem<LanguageInfo>(defaultLanguage.ToString()) : language;
		} 
	}
}
