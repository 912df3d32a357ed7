using UnityEngine;

namespace Vellatix.Dirt.Views
{
	/// <summary>
	/// Представление для отображения данных лицензионного соглашения.
	/// </summary>
	public class GUIItemViewTermsOfUseInfo : GUIItemView
	{
		/// <summary>
		/// Лицензионная информация в режиме DB.
		/// </summary>
		public TermsOfUseInfo info {
			get { return GetItem<TermsOfUseInfo> (); }
		}

		/// <summary>
		/// Заголовок для отображения
		/// </summary>
		public string title {
			// An explicit title wins; an empty or null one falls back to GetTitle.
			get { return !string.IsNullOrEmpty (info.title) ? info.title : info.GetTitle (); }
		}

		/// <summary>
		/// Адрес web-страницы для перехода
		/// </summary>
		public string url {
			get { return info.url; }
		}

		/// <summary>
		/// Переход на web-страницу
		/// </summary>
		public void Read ()
		{
			// Opens the page outside the game.
			Application.OpenURL (url);
		}
	}
}
