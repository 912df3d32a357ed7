/*
 * Shows one line of localized startup text, chosen by init progress. OnShow picks a language table
 * (the saved setting, then the system language, then the default) and starts a coroutine that
 * advances through its lines as AppEnterPoint.initProgress grows. PrepareText fills those tables
 * from the database through the context menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Vellatix.Dirt;

namespace Vellatix.Dirt.Views
{
	public class GUIViewAppInitText : GUIView
	{
		public SettingInfo localizationSetting;

		public SystemLanguage defaultLanguage = SystemLanguage.English;

		public string currentText { get; private set; }

		public int currentTextIndex {
			// Maps progress onto line indices: with 5 lines, progress 0.6 gives Lerp 2.4 and index
			// 2, while 0.63 gives 2.52 and index 3.
			get { return Mathf.RoundToInt (Mathf.Lerp (0.0f, _textList.Count - 1.0f, AppEnterPoint.initProgress)); }
		}

		public float refreshDelay;

		public LanguageText[] languageTextArrays;

		[ContextMenu ("Prepare text")]
		public void PrepareText ()
		{
			languageTextArrays = DB.GetItems<LanguageInfo> ().SelectArray (l => new LanguageText {
				language = EnumUtils.EnumFromName<SystemLanguage> (l.name),
				textArray = l.Load<AppCustomText> ("InitText").appInit.CreateCopy ()
			});
		}

		private List<string> _textList;

		protected override void OnShow ()
		{
			currentText = string.Empty;

			var text = LoadCurrentLanguage ();

			_textList = text.textArray.ToList ();

			// With no lines the coroutine never starts, and currentText stays empty.
			if (_textList.Count > 0) {
				StartCoroutine (C_UpdateText ());
			}
		}

		private LanguageText LoadCurrentLanguage ()
		{
			if (localizationSetting.writed) {
				var text = FindText (localizationSetting.text);
				if (text != null) {
					return text;
				}
			}

			var systemLanguageText = FindText (Application.systemLanguage);
			if (systemLanguageText != null) {
				return systemLanguageText;
			}

			var defaultLanguageText = FindText (defaultLanguage);
			return defaultLanguageText;
		}

		private LanguageText FindText (string languageName)
		{
			// Matches the enum value's name against the saved setting text.
			return languageTextArrays.FirstOrDefault (l => l.language.ToString () == languageName);
		}

		private LanguageText FindText (SystemLanguage language)
		{
			return languageTextArrays.FirstOrDefault (l => l.language == language);
		}

		private IEnumerator C_UpdateText ()
		{
			// Starting at -1 shows the first line at once. After that it waits a frame at a time
			// until the index grows, so the text never steps back when progress falls.
			var usedIndex = -1;

			while (showed) {
				while (usedIndex >= currentTextIndex) {
					yield return null;
				}
				usedIndex = currentTextIndex;

				currentText = _textList [usedIndex];
				OnBehaviourUpdated ();
			}
		}

		[System.Serializable]
		public class LanguageText
		{
			public SystemLanguage language;
			public string[] textArray;
		}
	}
}
