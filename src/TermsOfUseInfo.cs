namespace Vellatix
{
	/// <summary>
	/// A document the player accepts at start; title overrides the localized title when set.
	/// </summary>
	[DBText("Title")]
	public class TermsOfUseInfo : DBItem
	{
		public string title;
		public string url;
		/// <summary>
		/// Listed among the common terms rather than the other ones.
		/// </summary>
		public bool isCommon;
	}
}
