/*
 * Database entry whose DBPrefab attribute links it to the GUILocalContext prefab, letting a view
 * instantiate a context from it.
 */
namespace Vellatix.Dirt
{
	[DBPrefab(typeof(GUILocalContext))]
	public class GUILocalContextInfo : DBItem
	{
	}
}
