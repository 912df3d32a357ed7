using System;
using System.Reflection;

namespace Vellatix
{
	/// <summary>
	/// Types and static methods written as names and found again by name.
	/// </summary>
	public static class ReflectionUtils
	{
		public static string SerializeTypeName(Type type)
		{
			return type.FullName;
		}

		/// <summary>
		/// Finds a type by full name (or by simple name) in the loaded assemblies; null when none.
		/// </summary>
		public static Type DeserializeType(this string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return null;
			}
			Type type = Type.GetType(typeName);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = type ?? assembly.GetType(typeName);
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = type ?? Array.Find(assembly.GetTypes(), t => t.Name == typeName);
			}
			return type;
		}

		public static Type LoadType(string typeName)
		{
			return DeserializeType(typeName);
		}

		/// <summary>
		/// Whether a value of the type can be used as the target type.
		/// </summary>
		public static bool CanConvert(this Type type, Type targetType)
		{
			return type != null && targetType != null && targetType.IsAssignableFrom(type);
		}

		/// <summary>
		/// "TypeFullName:MethodName" of a static method.
		/// </summary>
		public static string SerializeStaticMethod(this MethodInfo method)
		{
			return SerializeTypeName(method.DeclaringType) + ":" + method.Name;
		}

		/// <summary>
		/// Makes a delegate to a static method written by SerializeStaticMethod; false (and null)
		/// when the text names none.
		/// </summary>
		public static bool DeserializeStaticMethod<T>(this string text, out T method) where T : Delegate
		{
			method = null;
			int separator = string.IsNullOrEmpty(text) ? -1 : text.LastIndexOf(':');
			Type type = separator > 0 ? DeserializeType(text.Substring(0, separator)) : null;
			MethodInfo info = type != null ? type.GetMethod(text.Substring(separator + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) : null;
			if (info != null)
			{
				method = (T)info.CreateDelegate(typeof(T));
			}
			return method != null;
		}
	}
}
