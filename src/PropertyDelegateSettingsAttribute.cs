using System;

namespace Vellatix
{
	/// <summary>
	/// Which targets (sourceType, any when null) and member type (valueType) a PropertyDelegate
	/// field may be bound to.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class PropertyDelegateSettingsAttribute : Attribute
	{
		public readonly Type sourceType;
		public readonly Type valueType;

		public PropertyDelegateSettingsAttribute(Type valueType)
			: this(null, valueType)
		{
		}

		public PropertyDelegateSettingsAttribute(Type sourceType, Type valueType)
		{
			this.sourceType = sourceType;
			this.valueType = valueType;
		}
	}
}
