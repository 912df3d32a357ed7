/*
 * Adds a second "dirt" material to each of the sibling Rider's skins, switched on and off by
 * dirtEnabled. After every rider reconstruction it takes the new skins, loads the suit's "Dirt"
 * material into a new MaterialInstanceData, destroys the previous one and reapplies the current
 * setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vellatix;

namespace Vellatix.Dirt {

public class RiderDirt: MonoBehaviour {
  public bool dirtEnabledDefault = false;
  public bool dirtEnabled {
    // Until a value has been assigned, dirtEnabledDefault decides.
    get { return !(_dirtEnabled.HasValue) ? dirtEnabledDefault : _dirtEnabled.Value; }
    set { _dirtEnabled = value; UpdateDirtEnbaled(); }
  }
  bool? _dirtEnabled;

  public IList<SkinnedMeshRenderer> dirtModels { get { return _dirtModels.AsReadOnly(); } }
  List<SkinnedMeshRenderer> _dirtModels = new List<SkinnedMeshRenderer>();

  public Material material { get { return _materialData.material; } }
  MaterialInstanceData _materialData;

  Rider _rider;

  void Awake() {
    _rider = GetComponent<Rider>();
  }

  void OnEnable() {
    _rider.reconstructed += OnReconstructed;
  }

  void OnDisable() {
    _rider.reconstructed -= OnReconstructed;
  }

  void OnDestroy() {
    // Frees the material instance created in OnReconstructed.
    _materialData.SafeCall(m => m.Destroy());
  }

  void OnReconstructed() {
    _dirtModels.SetItems(_rider.skins);

    var iSuitInfo = _rider.data.info;
    var iDirtMaterial = iSuitInfo.Load<Material>("Dirt");

    _materialData.SafeCall(m => m.Destroy());
    _materialData = new MaterialInstanceData(iDirtMaterial);
    UpdateDirtEnbaled();
  }

  void UpdateDirtEnbaled() {
    foreach (var iSkin in _dirtModels) {
      var iMaterials = iSkin.materials;
      // Adds the material only to a skin that has exactly one and removes it only from a skin that
      // has two, so repeated calls never stack dirt layers.
      if (dirtEnabled && iMaterials.Length == 1) {
        iSkin.materials = new Material[] { iSkin.material, _materialData.material };
      } else if (!dirtEnabled && iMaterials.Length == 2) {
        // Keeps only the first material.
        iSkin.materials = new Material[] { iSkin.material };
      }
    }
  }
}
}
