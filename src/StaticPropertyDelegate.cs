/*
 * Describes a static property by two serialized strings, its declaring type name and property
 * name, which Create fills; the target is always null, since a static member has no instance.
 */
using System;
using UnityEngine;

namespace Vellatix
{
	[Serializable]
	public class StaticPropertyDelegate : PropertyDelegateBase
	{
		[SerializeField, SerializedType]
		string _typeFullName;
		[SerializeField]
		string _propertyName;

		public StaticPropertyDelegate ()
		{
		}

		public override bool targetCanBeNull {
			get { return true; }
		}

		public override object GetTarget ()
		{
			return null;
		}

		public override string GetMemberName ()
		{
			return _propertyName;
		}

		public override Type GetTargetType ()
		{
			// Type.GetType returns null when the stored name cannot be resolved, for example after
			// the type is renamed.
			return Type.GetType (_typeFullName);
		}

		public static StaticPropertyDelegate Create (Type type, string property)
		{
			var d = new StaticPropertyDelegate ();
			d._typeFullName = ReflectionUtils.SerializeTypeName (type);
			d._propertyName = property;
			return d;
		}
	}
}
