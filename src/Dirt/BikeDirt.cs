/*
 * Shows or hides a bike's dirt models: after each bike reconstruction it collects rendered models
 * whose names start with modelsKey, fetches a MaterialInstance on each, and applies dirtEnabled to
 * their renderers.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class BikeDirt : MonoBehaviour {
		public string modelsKey = "dirt";

		public bool dirtEnabledDefault = false;
		/// <summary>
		/// Stays null until the setter runs, so dirtEnabledDefault applies until then.
		/// </summary>
		bool? _dirtEnabled;
		public bool dirtEnabled {
			get {
				return _dirtEnabled ?? dirtEnabledDefault;
			}

			set {
				_dirtEnabled = value;
				UpdateDirtEnbaled();
			}
		}

		private readonly System.Collections.Generic.List<BikePartModel> _dirtModels
		= new System.Collections.Generic.List<BikePartModel>();
		public System.Collections.Generic.IList<BikePartModel> dirtModels {
			get {
				return _dirtModels;
			}
		}

		Bike _bike;

		void Awake () {
			_bike = GetComponent <Bike>();
		}

		void OnEnable () {
			// Awake runs before OnEnable, so _bike is already assigned here.
			_bike.reconstructed += OnReconstructed;
		}
		void OnDisable () {
			_bike.reconstructed -= OnReconstructed;
		}

		void OnReconstructed () {
			_dirtModels.SetItems(_bike.models.Where(m =>
				m.hasRenderer && m.name.StartsWith(modelsKey)
			));

			_dirtModels.ForEach(m =>
				GameObjectUtils.GetComponent <MaterialInstance>(m.gameObject, true)
			);

			UpdateDirtEnbaled();
		}

		public void UpdateDirtEnbaled () {
			// Before the first reconstruction the list is empty, so setting dirtEnabled only
			// stores the value.
			_dirtModels.ForEach(m => m.modelRenderer.enabled = dirtEnabled);
		}
	}
}
