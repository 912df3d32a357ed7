// Stands in for the Unity engine (UnityEngine.Resources): assets are JSON files in the program's Resources folder
// (AppContext.BaseDirectory/Resources unless the host sets another with EngineHost.SetResourcesFolder).
//
// Asset format (the format all data files follow). The asset at path "A/B" is the file "A/B.json"; its name is "B".
// - ScriptableObject (or any other asset type, e.g. UnityEngine.Material):
//     {"type": "Vellatix.Dirt.BikeInfo", "fields": {"_speed": 3.5, "title": "Bike"}}
// - Prefab (a GameObject tree; the root's name is the file name unless "name" is given):
//     {"gameObject": {"name": "Bike", "active": true, "layer": 0, "tag": "Untagged",
//       "position": [0, 0, 0], "rotation": [0, 90, 0], "scale": [1, 1, 1],
//       "components": [{"type": "Vellatix.Dirt.Rotator", "enabled": true, "fields": {"rotSpeed": 10}}],
//       "children": [{"name": "Wheel", "components": [...], "children": [...]}]}}
//   All keys but "components" entries' "type" are optional. The Transform is implicit (position, rotation as euler
//   degrees or an [x, y, z, w] quaternion, scale are local). Prefabs in Resources are inactive templates: their
//   components get no messages until the prefab is instantiated.
// - Scene list (see SceneManager): {"prefabs": ["Path/In/Resources", ...]}.
// Field values, by the field's type ("fields" names serialized fields: public or [SerializeField]; for the engine's own
// components and assets, a settable property works too):
// - numbers, strings, bools; enums by name ("A, B" for flags) or number; arrays and List<T> as JSON arrays;
// - nested [Serializable] classes and structs as JSON objects of their fields;
// - Vector2/3/4, Quaternion ([x, y, z, w] or euler [x, y, z]), Color ([r, g, b] or [r, g, b, a]), Rect ([x, y, w, h]):
//   arrays of numbers (any engine struct whose constructor takes that many numbers);
// - a reference to another asset: {"asset": "Path/In/Resources"} (a ScriptableObject field gets that asset, a GameObject
//   field the prefab's root, a Component field that component on the prefab's root); "Path" alone is the same;
// - a reference inside the same prefab: {"ref": "Child/Grandchild"} ("" is the root), with an optional
//   "component": "TypeName" (else the field's type picks the component); {"asset": ..., "ref": ...} reaches into
//   another prefab.
// Types resolve by full name, then by simple name, across the loaded assemblies. A loaded asset is cached per path
// (Load returns the same object every time); ScriptableObjects get Awake and OnEnable once the load is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		sealed class Context
		{
			public string path;
			public GameObject root;
		}

		static string _folder;
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		static readonly List<ScriptableObject> _pendingAwake = new List<ScriptableObject>();
		static int _loading;

		internal static string folder
		{
			get { return _folder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { _folder = value; }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance) { return Select(LoadAsset(path), systemTypeInstance); }

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

		// Every asset under the folder (recursive) that is or holds one of the type.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			path = Normalize(path);
			var paths = new List<string>();
			string dir = Path.Combine(folder, path);
			if (File.Exists(dir + ".json"))
				paths.Add(path);
			if (Directory.Exists(dir))
			{
				var files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (var file in files)
					paths.Add(Normalize(Path.GetRelativePath(folder, file)[..^5]));
			}
			var result = new List<Object>();
			foreach (var p in paths)
			{
				var asset = Select(LoadAsset(p), systemTypeInstance);
				if (asset != null)
					result.Add(asset);
			}
			return result.ToArray();
		}

		// Loaded at once; the request is done when it is returned.
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var request = new ResourceRequest { _asset = Load(path, type) };
			request.Complete();
			return request;
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			var operation = new AsyncOperation();
			operation.Complete();
			return operation;
		}

		static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		static Object Select(Object asset, Type type)
		{
			if (asset == null)
				return null;
			if (type.IsInstanceOfType(asset))
				return asset;
			if (asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
				return go.GetComponent(type);
			return null;
		}

		internal static void ClearCache()
		{
			foreach (var asset in _cache.Values)
			{
				if (asset is GameObject go)
					foreach (var t in go.GetComponentsInChildren<Transform>(true))
						foreach (var c in t.gameObject._components)
							c._destroyed = t.gameObject._destroyed = true;
				else if (!(asset is ScriptableObject))
					asset._destroyed = true;
			}
			_cache.Clear();
			_pendingAwake.Clear();
			_loading = 0;
		}

		static JObject ReadJson(string path)
		{
			string file = Path.Combine(folder, path + ".json");
			return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
		}

		internal static List<GameObject> LoadScenePrefabs(string sceneName)
		{
			var result = new List<GameObject>();
			var json = ReadJson("Scenes/" + sceneName);
			if (json == null)
				return result;
			if (json["prefabs"] is JArray prefabs)
			{
				foreach (var p in prefabs)
				{
					var prefab = Load<GameObject>((string)p);
					if (prefab != null)
						result.Add(prefab);
					else
						Debug.LogError("Scene " + sceneName + ": no prefab " + p);
				}
			}
			else if (Load<GameObject>("Scenes/" + sceneName) is GameObject root)
				result.Add(root);
			return result;
		}

		internal static Object LoadAsset(string path)
		{
			path = Normalize(path);
			if (_cache.TryGetValue(path, out var cached))
				return cached;
			JObject json;
			try
			{
				json = ReadJson(path);
			}
			catch (Exception e)
			{
				Debug.LogError("Resources: can't read " + path + ": " + e.Message);
				return null;
			}
			if (json == null)
				return null;
			_loading++;
			try
			{
				return Read(path, json);
			}
			catch (Exception e)
			{
				Debug.LogError("Resources: can't load " + path + ": " + e);
				return null;
			}
			finally
			{
				if (--_loading == 0)
				{
					var pending = _pendingAwake.ToArray();
					_pendingAwake.Clear();
					foreach (var so in pending)
						Engine.Awake(so);
				}
			}
		}

		static Object Read(string path, JObject json)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			var context = new Context { path = path };
			if (json["gameObject"] is JObject tree)
			{
				var fields = new List<(Component, JObject)>();
				var root = Build(tree, name, fields, context);
				context.root = root;
				_cache[path] = root;
				foreach (var (component, values) in fields)
				{
					SetFields(component, values, context);
					if (component is MonoBehaviour)
						Cloner.FillEmpty(component, 0);
				}
				return root;
			}
			string typeName = (string)json["type"];
			if (json["prefabs"] != null)
				return null;
			if (typeName == null)
			{
				Debug.LogError("Resources: " + path + " is not an asset (no \"type\" or \"gameObject\")");
				return null;
			}
			var type = Cloner.FindType(typeName);
			if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				Debug.LogError("Resources: " + path + ": unknown asset type " + typeName);
				return null;
			}
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			_cache[path] = asset;
			SetFields(asset, json["fields"] as JObject, context);
			if (asset is ScriptableObject so)
			{
				Cloner.FillEmpty(so, 0);
				_pendingAwake.Add(so);
			}
			return asset;
		}

		static GameObject Build(JObject json, string name, List<(Component, JObject)> fields, Context context)
		{
			var go = new GameObject((string)json["name"] ?? name, true);
			go._activeSelf = (bool?)json["active"] ?? true;
			go.layer = (int?)json["layer"] ?? 0;
			go.tag = (string)json["tag"];
			var t = go._transform;
			if (json["position"] != null)
				t.localPosition = (Vector3)Convert(json["position"], typeof(Vector3), context);
			if (json["rotation"] != null)
				t.localRotation = (Quaternion)Convert(json["rotation"], typeof(Quaternion), context);
			if (json["scale"] != null)
				t.localScale = (Vector3)Convert(json["scale"], typeof(Vector3), context);
			var listed = new HashSet<Component>();
			foreach (var entry in json["components"] as JArray ?? new JArray())
			{
				string typeName = (string)entry["type"];
				var type = typeName == null ? null : Cloner.FindType(typeName);
				if (type == null || !typeof(Component).IsAssignableFrom(type))
				{
					Debug.LogError("Resources: " + context.path + ": the script " + typeName + " on " + go.name + " is missing");
					continue;
				}
				// A component added before for a [RequireComponent] is the one listed.
				var c = go._components.Find(x => x.GetType() == type && !listed.Contains(x)) ?? Engine.AddComponent(go, type, false);
				listed.Add(c);
				if (c is Behaviour b)
					b._enabled = (bool?)entry["enabled"] ?? true;
				if (entry["fields"] is JObject values)
					fields.Add((c, values));
			}
			foreach (var child in json["children"] as JArray ?? new JArray())
			{
				var childObject = Build((JObject)child, "GameObject", fields, context);
				childObject._transform._parent = t;
				t._children.Add(childObject._transform);
			}
			return go;
		}

		static void SetFields(object target, JObject values, Context context)
		{
			if (values == null)
				return;
			var type = target.GetType();
			var fields = Cloner.SerializedFields(type);
			foreach (var pair in values)
			{
				var field = Array.Find(fields, f => f.Name == pair.Key);
				if (field != null)
				{
					field.SetValue(target, Convert(pair.Value, field.FieldType, context));
					continue;
				}
				var property = type.Assembly == typeof(Object).Assembly
					? type.GetProperty(pair.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					: null;
				if (property != null && property.CanWrite)
					property.SetValue(target, Convert(pair.Value, property.PropertyType, context));
				else
					Debug.LogWarning("Resources: " + context.path + ": " + type.Name + " has no serialized field " + pair.Key);
			}
		}

		static object Convert(JToken token, Type type, Context context)
		{
			if (token == null || token.Type == JTokenType.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type))
				return Reference(token, type, context);
			if (type == typeof(string))
				return token.Type == JTokenType.String ? (string)token : token.ToString();
			if (type.IsEnum)
				return token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, (long)token);
			if (type.IsPrimitive)
				return token.ToObject(type);
			if (type.IsArray || Cloner.IsList(type))
			{
				var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = token as JArray ?? new JArray(token);
				IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++)
				{
					var value = Convert(items[i], element, context);
					if (type.IsArray)
						list[i] = value;
					else
						list.Add(value);
				}
				return list;
			}
			if (token is JArray numbers && type.IsValueType)
			{
				if (type == typeof(Quaternion) && numbers.Count == 3)
					return Quaternion.Euler((float)numbers[0], (float)numbers[1], (float)numbers[2]);
				foreach (var ctor in type.GetConstructors())
				{
					var ps = ctor.GetParameters();
					if (ps.Length == numbers.Count && ps.All(p => p.ParameterType.IsPrimitive))
						return ctor.Invoke(ps.Select((p, i) => numbers[i].ToObject(p.ParameterType)).ToArray());
				}
			}
			if (token is JObject values)
			{
				var instance = Activator.CreateInstance(type, true);
				SetFields(instance, values, context);
				if (!type.IsValueType)
					Cloner.FillEmpty(instance, 1);
				return instance;
			}
			if (token is JValue plain && plain.Value != null)
			{
				var implicitOperator = type.GetMethods(BindingFlags.Static | BindingFlags.Public)
					.FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsPrimitive);
				if (implicitOperator != null)
					return implicitOperator.Invoke(null, new[] { plain.ToObject(implicitOperator.GetParameters()[0].ParameterType) });
			}
			return token.ToObject(type);
		}

		static Object Reference(JToken token, Type type, Context context)
		{
			string asset = token.Type == JTokenType.String ? (string)token : (string)token["asset"];
			string path = token.Type == JTokenType.Object ? (string)token["ref"] : null;
			string componentName = token.Type == JTokenType.Object ? (string)token["component"] : null;
			Object found;
			if (path == null && componentName == null)
			{
				found = asset == null ? null : Select(LoadAsset(asset), type);
			}
			else
			{
				var root = asset != null ? LoadAsset(asset) as GameObject : context.root;
				var go = root == null ? null : string.IsNullOrEmpty(path) ? root : root._transform.Find(path)?.gameObject;
				if (componentName != null)
				{
					var componentType = Cloner.FindType(componentName);
					found = go == null || componentType == null ? null : go.GetComponent(componentType);
				}
				else
					found = go == null ? null : type.IsInstanceOfType(go) ? go : Select(go, type);
			}
			if (found == null || !type.IsInstanceOfType(found))
			{
				Debug.LogWarning("Resources: " + context.path + ": no " + type.Name + " at " + token.ToString(Newtonsoft.Json.Formatting.None));
				return null;
			}
			return found;
		}
	}
}
