namespace Vellatix.Dirt
{
	/// <summary>
	/// Keeps the enabled objects of a type in StaticItems, for lookups without a scene search.
	/// </summary>
	public static class StaticItemsUtils
	{
		public static void AddToItems<T>(T item)
		{
			if (!StaticItems<T>.items.Contains(item))
				StaticItems<T>.items.Add(item);
		}

		public static void RemoveFromItems<T>(T item)
		{
			StaticItems<T>.items.Remove(item);
		}
	}
}
