/*
 * A field attribute that records a Type and may be applied several times to the same field.
 */
using System;

namespace Vellatix.Dirt
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class PolymorphValueAttribute : Attribute
	{
		public readonly Type type;

		public PolymorphValueAttribute(Type type)
		{
			this.type = type;
		}
	}
}
