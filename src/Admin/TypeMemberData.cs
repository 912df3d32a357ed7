using System;

namespace Vellatix.Admin
{
	/// <summary>
	/// A member of a type, both by name (the type as written by ReflectionUtils.SerializeTypeName).
	/// </summary>
	[Serializable]
	public class TypeMemberData
	{
		public string typeName;
		public string memberName;
	}
}
