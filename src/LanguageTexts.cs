using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// The texts of one language by text key, kept by its LanguageInfo under "Text" (see DBText).
	/// </summary>
	public class LanguageTexts : ScriptableObject
	{
		[Serializable]
		public class Entry
		{
			public string key;
			public string text;
		}

		public Entry[] texts = new Entry[0];
	}
}
