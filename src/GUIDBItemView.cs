namespace Vellatix
{
	/// <summary>
	/// An item view whose item is a DB item.
	/// </summary>
	public abstract class GUIDBItemView : GUIItemView
	{
		public DBItem dbItem
		{
			get { return GetItem<DBItem>(); }
		}
	}
}
