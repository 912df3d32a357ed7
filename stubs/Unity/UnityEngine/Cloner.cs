// Stands in for the Unity engine: Instantiate as a deep copy, with Unity's serialization rules (engine internals, not Unity's API).
// Copied (and read from assets) are the fields Unity serializes: public or [SerializeField], not static, readonly, const or
// [NonSerialized], of a serializable type (primitives, enums, strings, Object references, [Serializable] classes and
// structs, arrays and List<T> of those, and the engine's own value types and classes such as Vector3 or AnimationCurve).
// The engine's own components and assets (Rigidbody, Material...) keep all their fields. References to objects inside the
// copied tree point at the copies; others stay. As Unity's serializer does, a copy has no null strings, arrays, lists or
// [Serializable] class fields: they come out empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
		static readonly Assembly _engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject so)
					Engine.Awake(so);
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(go, map);
			root.name = go.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			// Placed before it comes alive, so Awake sees where it is.
			bool active = root._activeSelf;
			root._activeSelf = false;
			var t = root._transform;
			if (position.HasValue)
			{
				t.SetParent(parent, false);
				t.position = position.Value;
				t.rotation = rotation.Value;
			}
			else if (parent != null)
			{
				if (worldSpace)
				{
					t.localPosition = go._transform.position;
					t.localRotation = go._transform.rotation;
				}
				t.SetParent(parent, worldSpace);
			}
			else
			{
				t.localPosition = go._transform.position;
				t.localRotation = go._transform.rotation;
			}
			root._activeSelf = active;
			root.RefreshActive();
			return map[original];
		}

		// The objects and their components, not yet alive; the fields are copied once all copies exist.
		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name, false);
			copy._activeSelf = original._activeSelf;
			copy.layer = original.layer;
			copy.tag = original.tag;
			copy.isStatic = original.isStatic;
			map[original] = copy;
			map[original._transform] = copy._transform;
			copy._transform.localPosition = original._transform.localPosition;
			copy._transform.localRotation = original._transform.localRotation;
			copy._transform.localScale = original._transform.localScale;
			foreach (var c in original._components)
			{
				if (c is Transform || c._destroyed)
					continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc._gameObject = copy;
				if (c is Behaviour b)
					((Behaviour)cc)._enabled = b._enabled;
				copy._components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in original._transform._children)
			{
				if (child._destroyed)
					continue;
				var childCopy = CopyTree(child.gameObject, map);
				childCopy._transform._parent = copy._transform;
				copy._transform._children.Add(childCopy._transform);
			}
			return copy;
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(source.GetType()))
				f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map, 0));
		}

		static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return EmptyValue(type, depth);
			if (value is Object o)
				return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (type.IsPrimitive || type.IsEnum || value is string || !IsSerializable(value.GetType()))
				return value;
			if (depth > MaxDepth)
				return null;
			if (type.IsArray)
			{
				var source = (Array)value;
				var element = type.GetElementType();
				var array = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
					array.SetValue(Copy(source.GetValue(i), element, map, depth + 1), i);
				return array;
			}
			if (IsList(type))
			{
				var element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
					list.Add(Copy(item, element, map, depth + 1));
				return list;
			}
			var fields = SerializedFields(value.GetType());
			if (type.IsValueType && fields.Length == 0)
				return value;
			var copy = type.IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
			if (type.IsValueType)
				copy = RuntimeCopy(value);
			foreach (var f in fields)
				f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map, depth + 1));
			return copy;
		}

		// A boxed struct copied so the original box is not changed.
		static object RuntimeCopy(object boxed) { return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(boxed, null); }

		internal static object EmptyValue(Type type, int depth)
		{
			if (type == typeof(string))
				return "";
			if (depth > MaxDepth)
				return null;
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (IsList(type))
				return Activator.CreateInstance(type);
			if (!type.IsValueType && !typeof(Object).IsAssignableFrom(type) && IsSerializableClass(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var instance = Activator.CreateInstance(type, true);
				FillEmpty(instance, depth + 1);
				return instance;
			}
			return null;
		}

		// Unity's serializer leaves no null strings, arrays, lists or serializable classes.
		internal static void FillEmpty(object target, int depth)
		{
			foreach (var f in SerializedFields(target.GetType()))
				if (!f.FieldType.IsValueType && f.GetValue(target) == null)
					f.SetValue(target, EmptyValue(f.FieldType, depth));
		}

		internal static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsEngineType(Type type) { return type.Assembly == _engine && type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal); }

		static bool IsSerializableClass(Type type)
		{
			// As in Unity 2017: no BCL types (Dictionary...), no generic classes but List<T>.
			if (type.IsAbstract || type.IsInterface || type.IsGenericType || type == typeof(object) || (type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal)
				|| typeof(Delegate).IsAssignableFrom(type) || typeof(YieldInstruction).IsAssignableFrom(type))
				return false;
			return (type.Attributes & TypeAttributes.Serializable) != 0 || IsEngineType(type);
		}

		internal static bool IsSerializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializable(type.GetElementType());
			if (IsList(type))
				return IsSerializable(type.GetGenericArguments()[0]);
			if (type.IsGenericTypeDefinition || type.IsPointer || type == typeof(decimal) || type == typeof(DateTime))
				return false;
			return IsSerializableClass(type);
		}

		// The engine's own components and assets keep all their fields; scripts follow Unity's rules.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (_fields.TryGetValue(type, out var result))
				return result;
			var list = new List<FieldInfo>();
			bool all = IsEngineType(type) && !typeof(MonoBehaviour).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type);
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform) && t != typeof(GameObject); t = t.BaseType)
			{
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (all ? IsEngineType(t) || IsSerializable(f.FieldType) : (f.IsPublic || HasSerializeField(f)) && IsSerializable(f.FieldType))
						list.Add(f);
				}
			}
			return _fields[type] = list.ToArray();
		}

		static bool HasSerializeField(FieldInfo f)
		{
			foreach (var a in f.GetCustomAttributes(false))
			{
				var name = a.GetType().Name;
				if (name == "SerializeField" || name == "SerializeFieldAttribute")
					return true;
			}
			return false;
		}

		static bool _loadedAll;

		// By full name, then by simple name, across the loaded assemblies (at the first miss, the program's folder's too).
		internal static Type FindType(string name)
		{
			if (_types.TryGetValue(name, out var found))
				return found;
			found = FindLoadedType(name);
			if (found == null && !_loadedAll)
			{
				_loadedAll = true;
				var loaded = new HashSet<string>();
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
					loaded.Add(a.GetName().Name);
				foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					if (loaded.Contains(System.IO.Path.GetFileNameWithoutExtension(file)))
						continue;
					try
					{
						Assembly.LoadFrom(file);
					}
					catch (Exception)
					{
						// Not a .NET assembly.
					}
				}
				found = FindLoadedType(name);
			}
			if (found != null || _loadedAll)
				_types[name] = found;
			return found;
		}

		static Type FindLoadedType(string name)
		{
			Type found = null;
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (var a in assemblies)
			{
				found = a.GetType(name, false);
				if (found != null)
					break;
			}
			if (found == null)
			{
				foreach (var a in assemblies)
				{
					Type[] types;
					try
					{
						types = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						types = e.Types;
					}
					foreach (var t in types)
						if (t != null && t.Name == name)
							found = found ?? t;
				}
			}
			return found;
		}
	}
}
