/*
 * Item entry whose profile keys use the database item's name.
 */
namespace Vellatix.Dirt
{
	public class DBItemEntry<T> : ItemEntry<T>
		where T : DBItem
	{
		public DBItemEntry (T info) : base(info) { }
		
		protected override string itemKey { get { return info.name; } }
	}
}
