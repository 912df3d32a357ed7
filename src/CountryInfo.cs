namespace Vellatix
{
	/// <summary>
	/// A country; its name is the country code the server sends ("XX" is the unknown country).
	/// </summary>
	[DBText("Title")]
	public class CountryInfo : DBItem
	{
	}
}
