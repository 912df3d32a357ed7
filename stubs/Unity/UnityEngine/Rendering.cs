// Stands in for the Unity engine (UnityEngine rendering: renderers, materials, textures, meshes, lights, render and lightmap settings). Plain: state kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public enum LightmapsMode
	{
		NonDirectional = 0,
		CombinedDirectional = 1
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Material : Object
	{
		// property values by name, as the shader would hold them
		Dictionary<string, object> _values;

		Dictionary<string, object> _properties { get { return _values ?? (_values = new Dictionary<string, object>()); } }

		Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			foreach (var kv in source._properties)
				_properties[kv.Key] = kv.Value;
		}

		public Color color { get { return Get("_Color", Color.white); } set { _properties["_Color"] = value; } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public bool HasProperty(string name) { return _properties.ContainsKey(name); }

		public void SetFloat(string name, float value) { _properties[name] = value; }
		public void SetTexture(string name, Texture value) { _properties[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { _properties[name + "_ST.offset"] = value; }

		T Get<T>(string name, T def)
		{
			object value;
			return _properties.TryGetValue(name, out value) && value is T ? (T)value : def;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public readonly TextureFormat format;

		// For a texture asset loaded from Resources.
		Texture2D() { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		/// <summary>
		/// ReadPixels and Apply do nothing, so the texture never receives pixels. Unity copies from
		/// the active render target and uploads on Apply.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public int depth { get; set; }

		public static RenderTexture active { get; set; }

		/// <summary>
		/// Each call makes a new texture and ReleaseTemporary does nothing. Unity hands out pooled
		/// textures and reuses released ones.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Cubemap : Texture
	{
	}

	public class Mesh : Object
	{
		/// <summary>
		/// Both methods are empty, so the mesh gains no geometry or normals. Unity builds the
		/// combined mesh and recomputes its normals.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
		}

		public void RecalculateNormals()
		{
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField] Material[] _materials = new Material[0];
		bool _instanced;

		public bool enabled = true;
		public int lightmapIndex = -1;
		public bool receiveShadows = true;
		public bool castShadows = true;
		public bool useLightProbes;
		public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set { _materials = new[] { value }; _instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_materials.Clone(); }
			set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); _instanced = false; }
		}

		// Like Unity: the first use of material(s) gives this renderer its own copies.
		public Material material
		{
			get { return materials.Length > 0 ? _materials[0] : null; }
			set { sharedMaterial = value; _instanced = true; }
		}

		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					for (int i = 0; i < _materials.Length; i++)
						if (_materials[i] != null)
							_materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
					_instanced = true;
				}
				return (Material[])_materials.Clone();
			}
			set { sharedMaterials = value; _instanced = true; }
		}

		/// <summary>
		/// Always a zero-size box at the transform's position. Unity gives the world-space box
		/// around the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
	}

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor = new Color(0.212f, 0.227f, 0.259f);
		public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
		public static float flareStrength = 1f;
		public static float haloStrength = 0.5f;
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f);
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Material skybox;
		public static Cubemap customReflection;
		public static Rendering.DefaultReflectionMode defaultReflectionMode;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapColor { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightmapsMode lightmapsMode = LightmapsMode.NonDirectional;
	}
}

namespace UnityEngine.Rendering
{
	public enum DefaultReflectionMode
	{
		Skybox = 0,
		Custom = 1
	}
}
