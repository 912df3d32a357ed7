namespace Vellatix
{
	/// <summary>
	/// An action tree: its prefab has an AppActionRoot at the top.
	/// </summary>
	[DBPrefab(typeof(AppActionRoot))]
	public class AppActionInfo : DBItem
	{
	}
}
