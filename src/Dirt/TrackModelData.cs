/*
 * Applies baked lightmaps to a track model at runtime. On Start it turns off every direct child
 * except the optimized root, turns that root on, assigns lightmaps and marks collider-only
 * children of the root static. Each renderer gets its stored scale-offset and a lightmap texture
 * loaded from Resources by a key built from the object name and an index. The texture is found in,
 * or appended to, the global LightmapSettings array, and its position there becomes the renderer's
 * lightmapIndex. Optimized meshes are matched to child MeshFilters by shared mesh and to lightmap
 * entries by material.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrackModelData : MonoBehaviour
	{
		[Serializable]
		public class ModelLightmapData
		{
			public int lightmapIndex;

			public Vector4 lightmapOffsetScale;
		}

		[Serializable]
		public class OptimizedModelLightmapData : ModelLightmapData
		{
			public Material material;
		}

		[Serializable]
		public class ModelData
		{
			public Renderer renderer;
			public Mesh mesh;
			public float scaleInLightmap;
		}

		[Serializable]
		public class OptimizedModelData
		{
			public Mesh mesh;
			public Material material;
			public float scaleInLightmap;
		}

		[Serializable]
		public class ComlicatedModelData
		{
			public GameObject gameObject;
		}

		[Serializable]
		public class ColliderData
		{
			public Collider collider;			
		}

		public RideSceneInfo sceneInfo;
		public ModelData model;
		public ModelLightmapData modelLightmap;

		public OptimizedModelData[] optimizedModels;
		public OptimizedModelLightmapData[] optimizedModelsLightmaps;

		public ComlicatedModelData[] complicatedModels;

		public ColliderData[] colliders;

		void Start()
		{
			// When no optimized root exists, every direct child ends up deactivated.
			GetNotOptimizedRoots().ForEach(t => t.gameObject.ChangeActive(false));
			
			var optRoot = GetOptimizedRoot();

			if (optRoot != null)
			{
				optRoot.gameObject.ChangeActive(true);
			}

			// Runs after the optimized root is activated, because the mesh filter search in
			// InitizlieLightmaps skips inactive objects.
			InitizlieLightmaps(false);

			UpdateStatic();
		}

		/// <summary>
		/// Lazily yields the direct children other than the optimized root; the root is looked up
		/// once, when enumeration begins.
		/// </summary>
		public IEnumerable<Transform> GetNotOptimizedRoots()
		{
			var opt = GetOptimizedRoot();

			foreach (Transform child in this.transform.GetChildren())
			{
				if (child != opt && child != null)
				{
					yield return child;
				}
			}
		}

		public Texture2D LoadLightmap(int index)
		{
			return Resources.Load<Texture2D>(GetLightmapKey(index));
		}

		public string GetLightmapKey(int index)
		{
			if (sceneInfo != null)
			{
				return "Lightmaps/" + name + "@Lightmap_" + index;
			}
			else
			{
				var actScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

				return "Lightmaps/" + actScene + "@" + name + "@Lightmap_" + index;
			}
		}

		public Transform GetOptimizedRoot()
		{
			// The OptimizedModelRoot child takes precedence over OptimizedModel; the result is
			// null when neither exists.
			return this.transform.Find("OptimizedModelRoot") ?? this.transform.Find("OptimizedModel");
		}

		public void UpdateStatic()
		{
			var opt = GetOptimizedRoot();

			if (opt == null)
			{
				return;
			}

			foreach (Transform child in opt.GetChildren())
			{
				var components = child.GetComponents<Component>();

				// Every object has a Transform, so two components means a Transform plus exactly
				// one Collider; such pure collision children are marked static.
				if (components.Length == 2 && components.Any(c => c is Collider))
				{
					child.gameObject.isStatic = true;
				}
			}
		}

		public void InitizlieLightmaps(bool log)
		{
			if (log)
			{
				Debug.Log("Initilize litghmap for " + this.name, this);
			}

			// The main model is handled first, and both model and modelLightmap are dereferenced
			// unconditionally.
			InitializeLightmap(model.renderer, modelLightmap);

			// Collected once; without arguments GetComponentsInChildren skips inactive objects, so
			// only filters under active children can match.
			MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

			var models = optimizedModels.OrEmpty();

			for (int i = 0; i < models.Length; i++)
			{
				var optimizedModel = models[i];

				{
					{
						Mesh mesh = optimizedModel.mesh;

						// The first filter whose shared mesh is this asset wins; other filters
						// sharing the same mesh are not updated.
						MeshFilter meshFilter = meshFilters.FirstOrDefault(m => m.sharedMesh == mesh);

						// Each missing link (filter, renderer or lightmap entry) skips only this
						// model, and warns only when log is true.
						if (meshFilter == null)
						{
							if (log)
							{
								Debug.LogWarning("No mesh filter for material: " + optimizedModel.material, this);
							}

							continue;
						}

						MeshRenderer mr = meshFilter.GetComponent<MeshRenderer>();

						if (mr == null)
						{
							if (log)
							{
								Debug.LogWarning("No renderer for material: " + optimizedModel.material, this);
							}
							continue;
						}

						var list = optimizedModelsLightmaps.OrEmpty();
						// Entries are matched by material, so two optimized models with the same
						// material receive the same lightmap entry.
						TrackModelData.OptimizedModelLightmapData lightmapData = list.FirstOrDefault(l => l.material == optimizedModel.material);

						if (lightmapData == null)
						{
							if (log)
							{
								Debug.LogWarning("No lightmap data for material: " + optimizedModel.material, this);
							}
							continue;
						}

						InitializeLightmap(mr, lightmapData);
					}
				}
			}
		}

		public void InitializeLightmap(Renderer target, ModelLightmapData data)
		{
			// The scale-offset is applied even if the texture fails to load, in which case
			// lightmapIndex stays unchanged.
			target.lightmapScaleOffset = data.lightmapOffsetScale;

			Texture2D lightmap = LoadLightmap(data.lightmapIndex);

			if (lightmap != null)
			{
				var lightmaps = LightmapSettings.lightmaps;

				// Entries without a color lightmap are dropped, and the compacted array is written
				// back before the search.
				if (lightmaps.Any(d => d.lightmapColor == null))
				{
					lightmaps = lightmaps.Where(s => s.lightmapColor != null).ToArray();
					LightmapSettings.lightmaps = lightmaps;
				}

				// Reuses the existing slot when this texture is already registered, so renderers
				// sharing one lightmap share one index.
				int lightmapIndex = lightmaps.FirstIndexOf(d => d.lightmapColor == lightmap);

				// Otherwise the texture is appended: with 3 existing entries the new array has 4,
				// and the renderer gets index 3.
				if (lightmapIndex == -1)
				{
					LightmapData[] newLightmaps = new LightmapData[lightmaps.Length + 1];

					lightmapIndex = lightmaps.Length;

					lightmaps.CopyTo(newLightmaps, 0);
					newLightmaps[lightmapIndex] = new LightmapData() { lightmapColor = lightmap };

					LightmapSettings.lightmaps = newLightmaps;
				}

				target.lightmapIndex = lightmapIndex;
			}
		}
	}
}
