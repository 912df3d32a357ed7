/*
 * A marker attribute with no data that can be applied once per field.
 */
using System;

namespace Vellatix
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class NotNullFieldAttribute : Attribute
	{

	}
}
