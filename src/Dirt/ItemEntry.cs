/*
 * Wraps a definition and builds profile data keys by combining a subclass-supplied item key with a
 * field name through ServerProfileData.GetKey.
 */
namespace Vellatix.Dirt
{
	public abstract class ItemEntry<T>
	{
		public readonly T info;
		
		protected abstract string itemKey { get; }
		
		#region Constructors
		
		protected ItemEntry (T info)
		{
			this.info = info;
		}
		
		#endregion
		
		#region Public
		
		public string GetItemKey(string key)
		{
			return GetItemKey(itemKey, key);
		}
		
		public string GetItemKey(string name, string key)
		{
			return ServerProfileData.GetKey(name, key);
		}
		
		#endregion
	}
}
