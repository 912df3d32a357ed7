using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Localized texts. The texts of a language are the LanguageTexts asset of its LanguageInfo
	/// under the key "Text" (Resources/DBResources/&lt;language&gt;/Text). A DB item's text under a
	/// key has the text key "&lt;item name&gt;.&lt;key&gt;". A missing text reads as its key.
	/// </summary>
	public static class DBText
	{
		public const string languageTextKey = "Text";

		/// <summary>
		/// Raised after a language is read and before textChanged, so CustomLocalization can add its
		/// texts to GetLocales().
		/// </summary>
		public static event Action textLoaded;
		public static event Action textChanged;

		private static LanguageInfo _currentLanguage;
		private static Dictionary<string, string> _texts = new Dictionary<string, string>();

		public static LanguageInfo currentLanguage
		{
			get { return _currentLanguage; }
			set
			{
				if (_currentLanguage == value)
				{
					return;
				}
				_currentLanguage = value;
				Load();
			}
		}

		private static void Load()
		{
			_texts = new Dictionary<string, string>();
			var asset = DBUtils.Load<LanguageTexts>(_currentLanguage, languageTextKey);
			if (asset == null)
			{
				Debug.LogWarningFormat("No texts for language {0}", _currentLanguage);
			}
			else
			{
				foreach (var entry in asset.texts)
				{
					_texts[entry.key] = entry.text;
				}
			}
			CommonUtils.SafeInvoke(textLoaded);
			CommonUtils.SafeInvoke(textChanged);
		}

		/// <summary>
		/// The texts of the current language by key; CustomLocalization modules write into it.
		/// </summary>
		public static Dictionary<string, string> GetLocales()
		{
			return _texts;
		}

		public static string GetTextKey(DBItem item, string key)
		{
			return item.name + "." + key;
		}

		public static string Localize(string textKey)
		{
			string text;
			return textKey != null && _texts.TryGetValue(textKey, out text) ? text : textKey;
		}

		/// <summary>
		/// The item's text under the key, formatted with args when there are any.
		/// </summary>
		public static string GetText(this DBItem item, string key, params object[] args)
		{
			if (item == null)
			{
				return string.Empty;
			}
			var text = Localize(GetTextKey(item, key));
			return args.Length > 0 ? string.Format(text, args) : text;
		}
	}
}
