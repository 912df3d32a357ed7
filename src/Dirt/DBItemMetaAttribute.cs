/*
 * Two empty marker attributes, one for fields and one for classes, each allowed once per target.
 */
using System;

namespace Vellatix.Dirt
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple=false)]
	public class DBItemMetaFieldAttribute:Attribute
	{
		
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public class DBItemMetaClassAttribute:Attribute
	{
		
	}
}
