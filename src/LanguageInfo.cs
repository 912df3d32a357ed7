namespace Vellatix
{
	/// <summary>
	/// A language of the texts; its name is the SystemLanguage name, and its texts are kept under
	/// "Text" (see DBText).
	/// </summary>
	[DBScriptableObject(DBText.languageTextKey, typeof(LanguageTexts))]
	public class LanguageInfo : DBItem
	{
		/// <summary>
		/// Offered in the language settings.
		/// </summary>
		public bool enabled = true;
	}
}
