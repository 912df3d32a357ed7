using System;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Declares an asset that a DB item keeps under a key; DBUtils.Load reads it from
	/// Resources/DBResources/&lt;item name&gt;/&lt;key&gt;. type is the asset's type (a component type
	/// means a prefab with that component).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public abstract class DBResourceAttribute : Attribute
	{
		public readonly string key;
		public readonly Type type;

		protected DBResourceAttribute(string key, Type type)
		{
			this.key = key;
			this.type = type;
		}

		/// <summary>
		/// True when the asset is a prefab (a GameObject, or a component on one).
		/// </summary>
		public bool isPrefab
		{
			get { return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type); }
		}
	}

	/// <summary>
	/// The item's prefab, under the key "Prefab" (DBUtils.LoadPrefab/InstantiatePrefab).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DBPrefabAttribute : DBResourceAttribute
	{
		public const string prefabKey = "Prefab";

		/// <summary>
		/// The prefab is set on the item's platform implementations rather than on the item.
		/// </summary>
		public readonly bool byImplementation;

		public DBPrefabAttribute() : this(typeof(GameObject))
		{
		}

		public DBPrefabAttribute(Type type) : this(type, false)
		{
		}

		public DBPrefabAttribute(Type type, bool byImplementation) : base(prefabKey, type)
		{
			this.byImplementation = byImplementation;
		}
	}

	/// <summary>
	/// A prefab under a key, read through its component of the given type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DBComponentAttribute : DBResourceAttribute
	{
		public DBComponentAttribute(string key, Type type) : base(key, type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DBScriptableObjectAttribute : DBResourceAttribute
	{
		public DBScriptableObjectAttribute(string key, Type type) : base(key, type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DBTextureAttribute : DBResourceAttribute
	{
		public DBTextureAttribute() : this("Texture")
		{
		}

		public DBTextureAttribute(string key) : base(key, typeof(Texture2D))
		{
		}
	}

	/// <summary>
	/// A GUITextureInfo asset (atlas and image name) under a key.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DBTextureInfoAttribute : DBResourceAttribute
	{
		public DBTextureInfoAttribute() : this("TextureInfo")
		{
		}

		public DBTextureInfoAttribute(string key) : base(key, typeof(ScriptableObject))
		{
		}
	}

	/// <summary>
	/// A text asset under a key (the engine's TextAsset, which no code here reads).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DBTextAssetAttribute : DBResourceAttribute
	{
		public DBTextAssetAttribute(string key) : base(key, typeof(UnityEngine.Object))
		{
		}
	}

	/// <summary>
	/// A localized text of the item under a key (DBText.GetText); "Title" by default.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
	public class DBTextAttribute : Attribute
	{
		public readonly string key;

		public DBTextAttribute() : this("Title")
		{
		}

		public DBTextAttribute(string key)
		{
			this.key = key;
		}
	}

	/// <summary>
	/// Marks a string or array field that must not be empty (the name keeps its original spelling).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class NotEmptyFiledAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a field whose value must differ between the items of a type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class UniqueValueFieldAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a string field that holds a serialized type name (ReflectionUtils.SerializeTypeName),
	/// optionally limited to subclasses of baseType.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializedTypeAttribute : PropertyAttribute
	{
		public readonly Type baseType;
		public bool excludeStatic;

		public SerializedTypeAttribute()
		{
		}

		public SerializedTypeAttribute(Type baseType)
		{
			this.baseType = baseType;
		}
	}
}
