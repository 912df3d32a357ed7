/*
 * Keeps one dirt effect for each group of surface materials on a wheel and switches on only the
 * one matching the material the wheel last touched. Awake clones a front or rear effect for each
 * group under the wheel's dirt root and maps every listed material to its clone. Each Update then
 * reads the material of the last collision's renderer and swaps the active effect.
 * SetActiveDirt(Material) pins a surface and stops the per-frame check until ResetActiveDirt turns
 * it back on.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	using UnityEngine;

	public class BikeWheelFX : MonoBehaviour
	{
		RideSceneFX				_module;
		BikeWheel				_wheel;
		WheelDirt				_activeDirt;
		GameObject				_lastCollisionGO;
		Renderer				_lastCollisionRenderer;
		Material				_contactMaterial;
		bool					_autoCheckDirt = true;
		/// <summary>
		/// Several materials can share one clone; _dirtList holds each clone once so teardown
		/// destroys it only once.
		/// </summary>
		Dictionary<Material, WheelDirt> _dirtByMaterial = new Dictionary<Material, WheelDirt>();
		List<WheelDirt>			_dirtList = new List<WheelDirt>();

		public BikeWheel		bikeWheel { get { return _wheel; } }
		public Material			contactMaterial { get { return _contactMaterial; } }

		/// <summary>
		/// With no ride or no RideSceneFX below it, the component disables itself and builds no
		/// effects, so Update never runs.
		/// </summary>
		void Awake()
		{
			var ride = Ride.instance;
			if (ride == null) { Debug.LogWarning("No ride"); enabled = false; return; }
			_module = ride.GetComponentInChildren<RideSceneFX>();
			if (_module == null) { Debug.LogWarning("No FX module"); enabled = false; return; }

			_wheel = GetComponent<BikeWheel>();
			InitDirt();
		}

		void Die()
		{
			Destroy(this);
		}

		void Update()
		{
			if (_autoCheckDirt)
			{
				UpdateDirt();
			}
		}

		public void UpdateDirt()
		{
			_contactMaterial = GetCollisionMaterial();
			SetActiveDirt(GetCollisionDirt(_contactMaterial));
		}

		Material GetCollisionMaterial()
		{
			// With no contact, the cached object and renderer are dropped, so the next contact
			// looks the renderer up again.
			if (_wheel.lastCollision == null || _wheel.lastCollision.gameObject == null)
			{
				_lastCollisionGO = null;
				_lastCollisionRenderer = null;
				return null;
			}

			// The parent search for a renderer is redone only when the touched object changes.
			if (_lastCollisionGO != _wheel.lastCollision.gameObject)
			{
				_lastCollisionGO = _wheel.lastCollision.gameObject;
				_lastCollisionRenderer = _lastCollisionGO.GetComponentInParent<Renderer>();
			}

			if (_lastCollisionRenderer != null)
			{
				// sharedMaterial returns the asset the dictionary is keyed by; reading .material
				// would create a per-renderer copy that matches no key.
				return _lastCollisionRenderer.sharedMaterial;
			}

			return null;
		}

		WheelDirt GetCollisionDirt(Material material)
		{
			return material != null ?
				_dirtByMaterial.GetValue(material, null) :
				null;
		}

		void ClearDirtList()
		{
			foreach (var wheelDirt in _dirtList)
			{
				if (wheelDirt != null)
				{
					wheelDirt.gameObject.ChangeActive(false);
					// Deactivating first hides the effect at once, because Destroy only takes
					// effect at the end of the frame.
					Destroy(wheelDirt.gameObject);
				}
			}
			_dirtList.Clear();
			_dirtByMaterial.Clear();
			_activeDirt = null;
		}

		void InitDirt()
		{
			// Clearing first lets InitDirt run again without leaving old clones or stale map
			// entries behind.
			ClearDirtList();

			var ride = Ride.instance;
			if (ride == null) { Debug.LogWarning("No ride"); return; }
			var module = ride.GetComponentInChildren<RideSceneFX>();
			if (module == null) { Debug.LogWarning("No FX module"); return; }

			var bike = GetComponentInParent<Bike>();
			// Picks the front or rear prefab set; the comparison is between the bike's frontWheel
			// and this component's wheel.
			var isFrontWheel = bike.frontWheel == _wheel;
			foreach (var materialData in module.materialsData)
			{
				var wheelDirtPrefab = isFrontWheel ?
					materialData.frontWheelDirt :
					materialData.rearWheelDirt;
				var wheelDirt = wheelDirtPrefab.Clone().GetComponent<WheelDirt>();
				wheelDirt.transform.ResetPRS(_wheel.dirtRoot);
				wheelDirt.SetWheel(_wheel);
				_dirtList.Add(wheelDirt);
				foreach (var material in materialData.materials)
				{
					// Dictionary.Add throws on a duplicate key, so each material may appear in
					// only one group.
					_dirtByMaterial.Add(material, wheelDirt);
				}
			}
		}

		public void SetActiveDirt(Material material)
		{
			_contactMaterial = material;
			SetActiveDirt(GetCollisionDirt(material));
			_autoCheckDirt = false;
		}

		void SetActiveDirt(WheelDirt dirt)
		{
			// A null dirt switches the old effect off and leaves none active.
			if (dirt == _activeDirt)
				return;

			if (_activeDirt != null)
			{
				_activeDirt.ChangeEnable(false);
			}

			if (dirt != null)
			{
				dirt.ChangeEnable(true);
			}

			_activeDirt = dirt;
		}

		public void ResetActiveDirt()
		{
			_autoCheckDirt = true;
			// Applies the current collision material at once rather than waiting for the next
			// frame.
			UpdateDirt();
		}
	}
}
