namespace Vellatix
{
	public static class PropertyDelegateUtils
	{
		public static T Get<T>(this PropertyDelegateBase property)
		{
			return property.Get<T>();
		}

		/// <summary>
		/// The default value when there is no delegate or it cannot be bound.
		/// </summary>
		public static T GetOrDefault<T>(this PropertyDelegateBase property, T defaultValue)
		{
			if (property == null || (!property.isInitialized && !property.Initialize<T>(false)))
			{
				return defaultValue;
			}
			return property.Get<T>();
		}

		public static void Set<T>(this PropertyDelegateBase property, T value)
		{
			property.Set(value);
		}
	}
}
