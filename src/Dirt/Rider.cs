/*
 * Builds the rider's visible mesh from a RiderData record. Awake indexes the transforms under
 * _root by name and collects the existing skinned renderers. Start creates default data if Init
 * was not called, then Reconstruct clones the suit's skinned mesh, rebinds it to the rider's own
 * skeleton by bone name, assigns the material and applies the style textures. Reconstruct runs
 * again whenever RiderData.partsChanged fires for this rider's data object, and raises
 * reconstructed so listeners such as RiderDirt can reattach to the new skins. RiderInfoUtils
 * caches DB lookups per key in static dictionaries that are never cleared here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Vellatix;
using Vellatix.Preferences;
using Vellatix.Text;

namespace Vellatix.Dirt {

public class Rider: MonoBehaviour {

  /// <summary>
  /// Reconstruct reads the suit object and material keys from the suit info, SetStyle reads the two
  /// style keys from the style info, and shaderSpecularKey names the material's texture property.
  /// </summary>
  public string suitObjectKey = "Obj";
  public string materialKey = "Mat";
  public string styleTextureReferenceKey = "Obj";
  public string styleSpecularReferenceKey = "Specular";
  public string shaderSpecularKey = "_SpecGlossMap";

  /// <summary>
  /// Raised by the bike setter on every assignment, even when the same bike is set again.
  /// </summary>
  public event Action bikeChanged;
  public event Action reconstructed;

  public RiderData data { get { return _data; } }
  public Transform root { get { return _root; } }
  /// <summary>
  /// A read-only wrapper over the live list, so callers see the skins from later reconstructions.
  /// </summary>
  public IList<SkinnedMeshRenderer> skins { get { return _skins.AsReadOnly(); } }

  public Bike bike {
    get { return _bike; }
    set { _bike = value; CommonUtils.SafeInvoke(bikeChanged); }
  }

  Dictionary<string, Transform> _bones = new Dictionary<string, Transform>();

  [SerializeField] Transform _root;

  RiderData _data;
  /// <summary>
  /// False until the current _data has been applied; Init resets it so that Start rebuilds.
  /// </summary>
  bool _reconstructed = false;

  Bike _bike;
  List<SkinnedMeshRenderer> _skins = new List<SkinnedMeshRenderer>();

  /// <summary>
  /// While the component is disabled, parts changes are not received, so the mesh can stay stale
  /// until Reconstruct is called again.
  /// </summary>
  void OnEnable() {
    RiderData.partsChanged += OnRiderPartsChanged;
  }

  void OnDisable() {
    RiderData.partsChanged -= OnRiderPartsChanged;
  }

  void Awake() {
    // Includes inactive children and _root itself.
    _bones = _root.GetComponentsInChildren<Transform>(true).ToUniqueDictionary(k => k.name);
    // Renderers already under the rider are collected too, so the first Reconstruct destroys them
    // and only the cloned suit remains.
    GetComponentsInChildren(true, _skins);
  }

  public void Init(RiderData data) {
    // Throws if the data belongs to a different rider than the DB item attached to this object.
    if (this.GetDBItem<RiderInfo>() != data.riderInfo) { throw new UnityException("Wrong rider data!!!"); }
    _reconstructed = false;
    _data = data;
  }

  void Start() {
    // This happens only when Init was not called before Start.
    if (_data == null) { _data = new RiderData(this.GetDBItem<RiderInfo>()); _reconstructed = false; }
    if (!_reconstructed) { Reconstruct(); }
  }

  /// <summary>
  /// The event is static and fires for every RiderData, so a reference comparison keeps only this
  /// rider's data.
  /// </summary>
  void OnRiderPartsChanged(RiderData changed) {
    if (changed == _data) { Reconstruct(); }
  }

  public Transform GetBone(string name) {
    // Reconstruct treats a name that is not in the map as a null result.
    return _bones.GetValue(name);
  }

  /// <summary>
  /// Yields one entry per name, in order, so the result lines up index for index with the source
  /// mesh's bone array.
  /// </summary>
  IEnumerable<Transform> GetBones(IEnumerable<string> names) {
    foreach (var name in names) { yield return _bones.GetValue(name); }
  }

  public void Reconstruct() {
    // Destroys the game objects of the previous clones before building new ones.
    _skins.ForEach(ComponentUtils.DestroyGameObject);
    _skins.Clear();

    var iSuitModelRef = DBUtils.Load<ObjectRefInfo>(_data.info, suitObjectKey);
    // The referenced prefab's SkinnedMeshRenderer serves as a template, and only its clone is
    // modified.
    var iSuitModel = iSuitModelRef.GetTarget<GameObject>().GetComponent<SkinnedMeshRenderer>();
    var iClone = iSuitModel.Clone();

    var iMaterial = DBUtils.Load<Material>(_data.info, materialKey);
    iClone.sharedMaterial = iMaterial;
    iClone.transform.parent = this.transform;

    // Skin weights index into the bones array, so the template's bone order must be kept when its
    // bones are mapped to the rider's skeleton.
    var iBones = GetBones(iSuitModel.bones.Select(t => t.gameObject.name)).ToArray();
    // A warning lists the template bone names that the rider's skeleton lacks, but the array with
    // null entries is still assigned.
    if (iBones.Any(b => b == null)) {
      Debug.LogWarning(
        "Empty bones: " +
        iSuitModel.bones
          .Where(b => !_bones.ContainsKey(b.name))
          .PrintAll(b => b.name)
      );
    }

    iClone.bones = iBones;
    // Unlike GetBone, the dictionary indexer throws KeyNotFoundException if the root bone name is
    // not in the skeleton.
    iClone.rootBone = _bones[iSuitModel.rootBone.gameObject.name];
    iClone.useLightProbes = true;

    iClone.gameObject.layer = Layer.Rider;

    _skins.Add(iClone);

    // The style is applied before the flag is set and the event is raised, so listeners see the
    // finished skin.
    SetStyle(iClone.gameObject);
    _reconstructed = true;
    CommonUtils.SafeInvoke(reconstructed);
  }

  void SetStyle(GameObject go) {
    var iMaterialInstance = go.GetComponent<MaterialInstance>(true);
    var iMaterial = iMaterialInstance.material;

    var iStyle = _data.styleInfo;
    // The main texture is always replaced with whatever the style reference loads.
    iMaterial.mainTexture = GameDBUtils.LoadFromReference<Texture>(iStyle, styleTextureReferenceKey);
    
    // The specular map is set only if the shader has that property and the style supplies a
    // texture; otherwise the material keeps its existing one.
    if (iMaterial.HasProperty(shaderSpecularKey)) {
      var iSpecular = GameDBUtils.LoadFromReference<Texture>(iStyle, styleSpecularReferenceKey);
      
      if (iSpecular != null) {
        iMaterial.SetTexture(shaderSpecularKey, iSpecular);
      }
    }
  }
}

/// <summary>
/// Extension helpers over DB suit data. Each per-key result is computed once and cached, so later
/// DB changes are not seen.
/// </summary>
public static class RiderInfoUtils {
  static readonly Dictionary<RiderInfo, RiderSuitInfo[]> _riderSuits = new Dictionary<RiderInfo, RiderSuitInfo[]>();
  static readonly Dictionary<RiderSuitInfo, RiderSuitUpgradeInfo[]> _upgrades = new Dictionary<RiderSuitInfo, RiderSuitUpgradeInfo[]>();
  static readonly Dictionary<RiderSuitInfo, RiderSuitStyleInfo[]> _styles = new Dictionary<RiderSuitInfo, RiderSuitStyleInfo[]>();

  static RiderSuitInfo[] _suits;
  public static RiderSuitInfo[] suits {
    get {
      // Built on first access from enabled suits sorted by index.
      if (_suits == null) { _suits = DB.GetItems<RiderSuitInfo>().Where(s => s.enabled).ToArraySorted(s => s.index); }
      return _suits;
    }
  }

  public static IEnumerable<RiderSuitInfo> GetSuits(this RiderInfo riderInfo) {
    // Unlike suits, this list is neither filtered by enabled nor sorted.
    var iRiderSuits = _riderSuits.GetValue(riderInfo);
    if (iRiderSuits == null) {
      // An empty array is cached as well, so the query never runs twice for the same rider.
      iRiderSuits = DB.GetItems<RiderSuitInfo>().Where(p => p.rider == riderInfo).ToArray();
      _riderSuits.Add(riderInfo, iRiderSuits);
    }
    return iRiderSuits;
  }

  public static RiderSuitInfo GetDefaultSuit(this RiderInfo riderInfo) {
    var iSuits = riderInfo.GetSuits();
    // Takes the first suit in DB order whose price count is zero or less; First throws
    // InvalidOperationException if there is none.
    return iSuits.Where(p => p.price.count <= 0).First();
  }

  public static RiderSuitUpgradeInfo[] GetUpgrades(this RiderSuitInfo info) {
    var iUpgrades = _upgrades.GetValue(info);
    if (iUpgrades == null) {
      // Enabled upgrades of this suit, sorted by index.
      iUpgrades = DB
        .GetItems<RiderSuitUpgradeInfo>()
        .Where(p => p.enabled && p.suit == info)
        .ToArraySorted(p => p.index);
      _upgrades.Add(info, iUpgrades);
    }
    return iUpgrades;
  }

  public static RiderSuitUpgradeInfo GetDefaultUpgrade(this RiderSuitInfo info) {
    var iUpgrades = info.GetUpgrades();
    // Returns the highest-index free upgrade: with indexes 0, 1 and 2 where only 0 and 1 are free,
    // it returns 1. Throws if none is free.
    return iUpgrades.Last(p => p.IsFreeUpgrade());
  }

  public static RiderSuitUpgradeInfo GetProfileUprade(this RiderSuitInfo info) {
    var iUpgrades = info.GetUpgrades();
    // Same rule, but for the last upgrade that IsUpgraded reports.
    return iUpgrades.Last(p => p.IsUpgraded());
  }

  public static RiderSuitStyleInfo[] GetStyles(this RiderSuitInfo info) {
    var iStyles = _styles.GetValue(info);
    if (iStyles == null) {
      // Styles are not filtered by enabled.
      iStyles = DB.GetItems<RiderSuitStyleInfo>().Where(s => s.suit == info).ToArraySorted(s => s.index);
      _styles.Add(info, iStyles);
    }
    return iStyles;
  }

  public static RiderSuitStyleInfo GetDefaultStyle(this RiderSuitInfo info) {
    // The lowest-index style; throws if the suit has no styles.
    return info.GetStyles().First();
  }

  public static IEnumerable<RiderSuitStyleInfo> GetProfileStyles(this RiderSuitInfo info) {
    return info.GetStyles().Where(s => s.IsUpgraded());
  }
}

} // namespace Vellatix.Dirt
