/*
 * View that lists the enabled languages from the database.
 */
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewLocalizationSettings : GUIView
	{
		LanguageInfo[] _languages;

		public LanguageInfo[] languages
		{
			get
			{
				return _languages;
			}
		}

		protected override void OnShow()
		{
			// Filled on the first show and reused afterwards; the list is null until the view has
			// been shown.
			if(_languages == null)
			{
				_languages = DB.GetItems<LanguageInfo>().Where(l => l.enabled).ToArray();
			}
		}
	}
}
