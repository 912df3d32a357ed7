namespace Vellatix.Dirt
{
	/// <summary>
	/// A DB item that only carries a localised title.
	/// </summary>
	[DBText("Title")]
	public class TextItem : DBItem
	{
	}
}
