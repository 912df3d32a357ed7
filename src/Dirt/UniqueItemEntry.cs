/*
 * Item entry whose profile keys use the unique item's name.
 */
namespace Vellatix.Dirt
{
	public class UniqueItemEntry<T> : ItemEntry<T>
		where T : IUnique
	{
		public UniqueItemEntry (T info) : base(info) { }
		
		protected override string itemKey { get { return info.name; } }
	}
}
