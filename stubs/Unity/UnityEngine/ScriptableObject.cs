// Stands in for the Unity engine (UnityEngine.ScriptableObject).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		internal bool _awoken;
		internal bool _enableCalled;

		public ScriptableObject() { }

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(string className)
		{
			var type = Cloner.FindType(className);
			return type != null ? CreateInstance(type) : null;
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Awake(so);
			return so;
		}
	}
}
