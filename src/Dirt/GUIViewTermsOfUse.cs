using System.Linq;

using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Представление окна просмотра лицензионного соглашения.
	/// </summary>
	public class GUIViewTermsOfUse : GUIView
	{
		/// <summary>
		/// Общие лицензионные соглашения.
		/// </summary>
		/// <value>The common terms of use.</value>
		public TermsOfUseInfo[] commonTermsOfUse {
			// A new array is built from the DB on every read.
			get { return FindTermsOfUse (true); }
		}

		/// <summary>
		/// Не общие лицензионные соглашения.
		/// </summary>
		/// <value>The other terms of use.</value>
		public TermsOfUseInfo[] otherTermsOfUse {
			get { return FindTermsOfUse (false); }
		}

		/// <summary>
		/// Подтверждение лицензионных соглашений и переход к игре.
		/// </summary>
		public void AcceptTerms ()
		{
			// Marks the terms as accepted and lets the app move on to its next state.
			App.instance.termsOfUseInfo.boolean = true;
			App.instance.RefreshAppState ();
			GetOwner<GUIFormBase> ().Close ();
		}

		/// <summary>
		/// Поиск лицензионных соглашений по заданному типу.
		/// </summary>
		/// <returns>Массив найденных лицензионных соглашений.</returns>
		/// <param name="common">Если установлено значение <c>true</c> то будут выделены только общие лицензионные соглашения; иначе остальные</param>
		public TermsOfUseInfo[] FindTermsOfUse (bool common)
		{
			// Split by isCommon, so every item lands in exactly one of the two lists.
			return DB.GetItems<TermsOfUseInfo> ()
				.Where (i => i.isCommon == common)
				.ToArray ();
		}
	}
}
