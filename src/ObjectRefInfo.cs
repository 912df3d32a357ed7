using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// An asset that only refers to another asset (a texture, model or clip), so a DB item can name
	/// that asset under a key.
	/// </summary>
	public class ObjectRefInfo : ScriptableObject, IObjectReferenceable
	{
		[SerializeField]
		private Object _target;

		public Object target
		{
			get { return _target; }
		}

		public T GetTarget<T>() where T : Object
		{
			return _target as T;
		}
	}
}
