/*
 * Builds up dirt on a ride unit from how far its wheels turn on each surface, and applies it as a
 * material alpha. On its own player's respawn it starts one accumulation coroutine per wheel plus
 * per-frame material updates for the bike and rider. All of them share _dirtAlpha. On death, only
 * the ragdoll rider's material keeps updating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt {
	public class RideUnitDirt : RideUnitComponent {
		public AnimationCurve alphaCurve;
		public float startAlpha;
		public float endAlpha;
		public string materialProperty;
		public float targetDirtValue;
		public float currentDirtValue;

		private float _dirtAlpha;
		private Color _materialColor;
		private RideSceneFX _module;

		protected override void Init() {
			_module = Ride.GetModule<RideSceneFX>();
			_materialColor = _module.fxData.unitDirtColor;

			base.Init();
		}
		
		private void OnEnable() {
			Ride.playerRespawn += OnPlayerRespawn;
			Ride.playerDie += OnPlayerDie;
		}

		private void OnDisable() {
			Ride.playerRespawn -= OnPlayerRespawn;
			Ride.playerDie -= OnPlayerDie;
		}

		/// <summary>
		/// Stopping all coroutines first keeps repeated respawns from stacking loops. Without wheel
		/// FX, bike and rider dirt are not started either.
		/// </summary>
		private void OnPlayerRespawn(IRidePlayer ridePlayer) {
			if (IsMe(ridePlayer)) {
				StopAllCoroutines();

				var bike = unit.bike;
				var wheels = bike.GetComponentsInChildren<BikeWheelFX>(true);

				if (!wheels.Any()) {
					Debug.LogWarning("No wheels FX");
					return;
				}

				foreach (var wheelFX in wheels) {
					StartCoroutine(C_UpdateWheel(wheelFX));
				}

				StartCoroutine(C_UpdateBikeDirt(bike));
				StartCoroutine(C_UpdateRiderDirt(unit.rider));
			}
		}

		private void OnPlayerDie(IRidePlayer ridePlayer) {
			if (IsMe(ridePlayer)) {
				StopAllCoroutines();

				// Wheel accumulation has stopped, so the ragdoll rider keeps the alpha reached at
				// death.
				StartCoroutine(C_UpdateRiderDirt(unit.riderRagdoll.rider));
			}
		}

		private IEnumerator C_UpdateBikeDirt(Bike bike) {
			var bikeDirt = bike.GetComponent<BikeDirt>();

			while (bikeDirt != null) {
				for (int i = 0; i < bikeDirt.dirtModels.Count; i++) {
					var model = bikeDirt.dirtModels[i];
					// Reading Renderer.material gives each renderer its own material instance, so
					// the shared asset is not changed.
					UpdateMaterial(model.modelRenderer.material);
				}

				yield return 0;
			}
		}

		private IEnumerator C_UpdateRiderDirt(Rider rider) {
			var riderDirt = rider.GetComponent<RiderDirt>();

			while (riderDirt != null) {
				UpdateMaterial(riderDirt.material);

				yield return 0;
			}
		}

		private void UpdateMaterial(Material material) {
			if (material == null) {
				return;
			}

			material.SetFloat(materialProperty, _dirtAlpha);

			// The colour is set only where the shader defines _Color.
			if (material.HasProperty("_Color")) {
				material.color = _materialColor;
			}
		}

		private IEnumerator C_UpdateWheel(BikeWheelFX wheelFX) {
			var bike = unit.bike;
			var bikeTransform = bike.transform;
			var bikeBody = bike.GetComponent<Rigidbody>();
			var state = unit.ridePlayer.stateData;
			var wheelTransform = wheelFX.transform;
			var prevRotation = wheelTransform.rotation;

			// Runs until the wheel object is destroyed or the player dies. currentDirtValue
			// carries over between respawns.
			while (wheelFX && !state.dead) {
				var rotation = wheelTransform.rotation;

				var angle = Quaternion.Angle(prevRotation, rotation);
				var data = _module.GetDirtData(wheelFX.contactMaterial);
				// Progress equals the surface rate times the degrees turned this frame times
				// motorFactor, divided by 360. For example, 0.5 × 36 × 1 / 360 gives 0.05.
				var dirtProgress = data == null ? 0.0f : data.unitDirtValuePerSpeed * angle * wheelFX.bikeWheel.motorFactor / 360.0f;
				currentDirtValue = Mathf.Clamp(currentDirtValue + dirtProgress, 0.0f, targetDirtValue);
				// The filled fraction goes through alphaCurve to pick an alpha between startAlpha
				// and endAlpha. For example, a value of 5 with a target of 10 evaluates the curve
				// at 0.5.
				_dirtAlpha = Mathf.Lerp(startAlpha, endAlpha, alphaCurve.Evaluate(Mathf.InverseLerp(0.0f, targetDirtValue, currentDirtValue)));
				
				prevRotation = rotation;
				
				yield return 0;
			}
		}
	}
}
