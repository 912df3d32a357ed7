/*
 * Loads the current ride scene's FX data and indexes its wheel dirt settings by ground material,
 * so wheel effects can look up the settings for the surface they touch. It also calls
 * GetComponent<BikeWheelFX>(true) on both wheels of every bike the ride creates.
 */
namespace Vellatix.Dirt {
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class RideSceneFX : MonoBehaviour {

        // Static interface ---------

        RideFXData _fxData;
        List<RideFXData.MaterialData> _wheelMaterials = new List<RideFXData.MaterialData>();
        Dictionary<Material, RideFXData.MaterialData> _dirtDataByMaterials = new Dictionary<Material, RideFXData.MaterialData>();

        static RideSceneInfo GetSceneInfo() {
            return Scenes.instance.currentScene as RideSceneInfo;
        }

        /// <summary>
        /// A live view of the dictionary keys, holding every material indexed in Awake.
        /// </summary>
        public ICollection<Material> groundMaterials { get { return _dirtDataByMaterials.Keys; } }
        public ICollection<RideFXData.MaterialData> materialsData { get { return _wheelMaterials; } }
        public RideFXData fxData { get { return _fxData; } }

		// Behaviour ------------

        void Awake() {
            var sceneInfo = GetSceneInfo();

            // Outside a ride scene, fxData stays null and both collections stay empty.
            if (sceneInfo == null) {
                return;
            }

            _fxData = sceneInfo.Load<RideFXData>("FX");
            
            foreach (var wheelData in _fxData.wheelsDirtData) {
                
                _wheelMaterials.Add(wheelData);
                
                foreach (var material in wheelData.materials) {
                    // Each ground material may appear in only one wheel entry, because
                    // Dictionary.Add throws on a duplicate key.
                    _dirtDataByMaterials.Add(material, wheelData);
                }
            }
        }

        public RideFXData.MaterialData GetDirtData(Material material) {
            if (material == null) {
                // A null material returns null before any lookup is made.
                return null;
            }

            return _dirtDataByMaterials.GetValue(material);
        }

		void OnEnable() {
            Ride.playerBikeCreated += OnPlayerBikeCreated;
        }
		
		void OnDisable() {
            Ride.playerBikeCreated -= OnPlayerBikeCreated;
        }

        void OnPlayerBikeCreated(IRidePlayer player) {
            var bike = player.unit.bike;
            
            bike.frontWheel.gameObject.GetComponent<BikeWheelFX>(true);
            bike.rearWheel.gameObject.GetComponent<BikeWheelFX>(true);
        }
	}
}
