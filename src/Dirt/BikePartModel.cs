/*
 * Component that describes a part model's placement, style use and per-LOD materials. Awake caches
 * its own Transform and Renderer, so modelTransform and modelRenderer are null until Awake runs.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vellatix.Dirt
{
  public class BikePartModel : MonoBehaviour
  {
    private Transform _transform;
    private Renderer _renderer;

    public BikePartInfo partInfo;

    public string path;
    public Vector3 position;
    public Vector3 angles;
    public Vector3 scale;
    public bool useStyle;
    public string[] materials;
    public string tag;

    public Transform modelTransform
    {
      get { return _transform; }
    }

    public Renderer modelRenderer
    {
      get { return _renderer; }
    }

    public bool hasRenderer
    {
      get { return _renderer != null; }
    }

    void Awake()
    {
      _transform = GetComponent<Transform>();
      _renderer = GetComponent<Renderer>();
    }

    public Material LoadMaterial(int lod)
    {
      return Resources.Load<Material>(GetMaterialPath(lod));
    }

    public string GetMaterialPath(int lod)
    {
      // ElementAtOrDefault returns null past the end, so higher LODs fall back to the last
      // material. With two materials, lod 3 uses index 1. A null entry at the index also falls
      // back to the last one.
      return materials.ElementAtOrDefault(lod) ?? materials.LastOrDefault();
    }

    public BikePartInfo bikePartInfo
    {
      get { return partInfo; }
    }
  }
}
