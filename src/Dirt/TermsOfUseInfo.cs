namespace Vellatix.Dirt
{
	/// <summary>
	/// A licence agreement the player accepts: its page and, when set, a title of its own.
	/// Common ones are shown apart from the others.
	/// </summary>
	[DBText("Title")]
	public class TermsOfUseInfo : DBItem
	{
		public string title;
		public string url;
		public bool isCommon;
	}
}
