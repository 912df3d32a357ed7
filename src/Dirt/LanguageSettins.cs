using UnityEngine;

namespace Vellatix.Dirt {
	public class LanguageSettins : AppSetting {
		public SystemLanguage defaultLanguage;
		
		public SystemLanguage systemLanguage { get { return Application.systemLanguage; } }
		/// <summary>
		/// Uses the stored item first, then the system language, then defaultLanguage.
		/// </summary>
		public LanguageInfo currentLanguage { get { return info.GetItem<LanguageInfo>() ?? GetDefaultLanguage(); } }

		protected override void OnUpdateSetting () {
			var item = currentLanguage;
			// A null language is only logged; the assignments below still run with it.
			if(item == null) Debug.LogError("Current language is null");
			
			DBText.currentLanguage = item;
			info.item = item;
		}
    
		protected virtual LanguageInfo GetDefaultLanguage() {
			var item = DB.GetItem<LanguageInfo>(systemLanguage.ToString());
			// Languages are looked up by the SystemLanguage enum name.
			return item == null ? DB.GetItem<LanguageInfo>(defaultLanguage.ToString()) : item;
		} 
	}
}
