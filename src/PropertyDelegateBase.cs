/*
 * Each Get or Set binds on first use by calling Initialize<T> without logging; Initialize looks up
 * the member from GetTargetType and GetMemberName and caches it in _member under the _initialized
 * flag. After that, every read or write fetches a fresh target through GetTarget and does nothing
 * when the target is missing. Values pass between the member's type and T through ConvertTo. The
 * type check is made only for the T used when the delegate was first bound.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Reads and writes a named field or property of a target by reflection. Subclasses say where
	/// the target, its type and the member name come from.
	/// </summary>
	[Serializable]
	public abstract class PropertyDelegateBase
	{
		/// <summary>
		/// Static and non-public members bind too; FindMember adds DeclaredOnly to walk base
		/// classes.
		/// </summary>
		const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// These fields are not serialized, so a deserialized delegate starts unbound and binds
		/// again on its first Get or Set.
		/// </summary>
		[NonSerialized]
		MemberInfo _member;
		[NonSerialized]
		bool _initialized;

		public abstract object GetTarget();

		public abstract string GetMemberName();

		public abstract Type GetTargetType();

		public virtual bool targetCanBeNull
		{
			get { return false; }
		}

		public virtual bool canCheckTargetInEditor
		{
			get { return true; }
		}

		public bool isInitialized
		{
			get { return _initialized; }
		}

		public Type memberType
		{
			get
			{
				var property = _member as PropertyInfo;
				if (property != null)
				{
					return property.PropertyType;
				}
				var fieldInfo = _member as FieldInfo;
				return fieldInfo != null ? fieldInfo.FieldType : null;
			}
		}

		public bool canRead
		{
			get
			{
				var property = _member as PropertyInfo;
				// A field is always readable; with no bound member this is false.
				return property != null ? property.CanRead : _member is FieldInfo;
			}
		}

		public bool canWrite
		{
			get
			{
				var property = _member as PropertyInfo;
				if (property != null)
				{
					return property.CanWrite;
				}
				var fieldInfo = _member as FieldInfo;
				// Readonly (IsInitOnly) and const (IsLiteral) fields cannot be written.
				return fieldInfo != null && !fieldInfo.IsInitOnly && !fieldInfo.IsLiteral;
			}
		}

		/// <summary>
		/// Finds the member and checks that its values can be read as T; false (and a logged error
		/// when logErrors) if not.
		/// </summary>
		public bool Initialize<T>(bool logErrors = true)
		{
			// The state is reset first, so after a failure the delegate stays unbound and the next
			// Get or Set tries again.
			_initialized = false;
			_member = null;

			var type = GetTargetType();
			var name = GetMemberName();
			if (type == null || string.IsNullOrEmpty(name))
			{
				return Fail(logErrors, "no target or member");
			}

			_member = FindMember(type, name);
			if (_member == null)
			{
				return Fail(logErrors, "no member " + name + " in " + type.Name);
			}

			// Either direction of assignability passes, as does any IConvertible pair: an int
			// member read as float is accepted and converted later by ChangeType.
			if (!CanConvert(memberType, typeof(T)))
			{
				return Fail(logErrors, "member " + name + " of " + type.Name + " is not " + typeof(T).Name);
			}

			_initialized = true;
			return true;
		}

		public T Get<T>()
		{
			if (!_initialized && !Initialize<T>(false))
			{
				return default(T);
			}

			object target = GetTarget();
			if (IsMissing(target))
			{
				return default(T);
			}

			var property = _member as PropertyInfo;
			// The index arguments are null because FindMember never returns an indexed property.
			object value = property != null ? property.GetValue(target, null) : ((FieldInfo)_member).GetValue(target);
			return Convert<T>(value);
		}

		public T GetValue<T>()
		{
			return Get<T>();
		}

		public void Set<T>(T value)
		{
			if (!_initialized && !Initialize<T>(false))
			{
				return;
			}

			object target = GetTarget();
			// Writes to a missing target or to a read-only member are dropped silently.
			if (IsMissing(target) || !canWrite)
			{
				return;
			}

			object converted = ConvertTo(value, memberType);
			var property = _member as PropertyInfo;
			if (property != null)
			{
				property.SetValue(target, converted, null);
			}
			else
			{
				((FieldInfo)_member).SetValue(target, converted);
			}
		}

		bool IsMissing(object target)
		{
			if (IsStatic())
			{
				return false;
			}
			// A destroyed Unity object counts as missing too.
			var unityObject = target as UnityEngine.Object;
			return target == null || (!ReferenceEquals(unityObject, null) && unityObject == null);
		}

		bool IsStatic()
		{
			var property = _member as PropertyInfo;
			if (property != null)
			{
				// A set-only property has no getter, so its setter decides whether the member is
				// static.
				var getter = property.GetGetMethod(true) ?? property.GetSetMethod(true);
				return getter != null && getter.IsStatic;
			}
			var field = _member as FieldInfo;
			return field != null && field.IsStatic;
		}

		bool Fail(bool logErrors, string reason)
		{
			if (logErrors)
			{
				Debug.LogError("Can't initialize property delegate: " + reason);
			}
			return false;
		}

		static MemberInfo FindMember(Type type, string name)
		{
			// Private members of base classes are only found on the class that declares them.
			for (var t = type; t != null; t = t.BaseType)
			{
				var property = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
				// An indexer with this name is skipped; the search goes on to a field of the same
				// class and then to the base class.
				if (property != null && property.GetIndexParameters().Length == 0)
				{
					return property;
				}
				var field = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field;
				}
			}
			return null;
		}

		static bool CanConvert(Type from, Type to)
		{
			if (to.IsAssignableFrom(from) || from.IsAssignableFrom(to))
			{
				return true;
			}
			return typeof(IConvertible).IsAssignableFrom(from) && typeof(IConvertible).IsAssignableFrom(to);
		}

		static T Convert<T>(object value)
		{
			// An exact or boxed match is returned as it is; a null value gives default(T) instead
			// of being converted.
			if (value is T)
			{
				return (T)value;
			}
			if (value == null)
			{
				return default(T);
			}
			return (T)ConvertTo(value, typeof(T));
		}

		static object ConvertTo(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			// Any value becomes its ToString text, so 3 becomes "3".
			if (type == typeof(string))
			{
				return value.ToString();
			}
			if (type.IsEnum)
			{
				// An integral value becomes the enum member with that number, so 2 becomes the
				// member whose value is 2.
				return Enum.ToObject(type, value);
			}
			// ChangeType rounds rather than truncates, so float 2.7 becomes int 3; it throws for
			// pairs it cannot convert.
			return System.Convert.ChangeType(value, type);
		}
	}
}
