namespace Vellatix.Dirt
{
	/// <summary>
	/// A country; the item's name is the country code the server stores ("XX" is none).
	/// </summary>
	[DBText("Title")]
	public class CountryInfo : DBItem
	{
	}
}
