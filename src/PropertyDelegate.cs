using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Binds to the member named _propertyName of the component (or other object) in _target.
	/// </summary>
	[Serializable]
	public class PropertyDelegate : PropertyDelegateBase
	{
		[SerializeField]
		UnityEngine.Object _target;
		[SerializeField]
		string _propertyName;

		public override object GetTarget()
		{
			return _target;
		}

		public override string GetMemberName()
		{
			return _propertyName;
		}

		public override Type GetTargetType()
		{
			return _target != null ? _target.GetType() : null;
		}
	}
}
