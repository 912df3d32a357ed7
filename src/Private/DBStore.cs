namespace Vellatix.Private
{
	/// <summary>
	/// A store of the Registry: its name is the first part of the keys it holds ("Settings" holds
	/// the settings of the DB items). App.ClearSettings clears every store.
	/// </summary>
	public class DBStore : DBItem
	{
	}
}
