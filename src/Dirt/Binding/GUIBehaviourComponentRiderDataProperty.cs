/*
 * Shows a 3D rider model under a root transform for a RiderData source, rebuilding it on the first
 * update and whenever HasChanges reports a difference from the stored copy. Each rebuild clears
 * the root, loads the rider prefab, then initializes and reconstructs a clone. It also disables
 * shadows and puts the clone into the idle stand animation.
 */
using Vellatix.Binding;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	[AddComponentMenu ("Behaviour component/DirtX/RiderData property")]
	public class GUIBehaviourComponentRiderDataProperty : DataReceiver
	{
		[SerializeField]
		private Transform _root;

		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(RiderData))]
		private PropertyDelegate _riderProperty;

		private RiderData _currentData;

		protected override bool Init ()
		{
			return _riderProperty.Initialize<RiderData> ();
		}

		protected void SetRiderData (RiderData data)
		{
			// Clearing first leaves only the newly built model under the root.
			_root.DestroyChildren ();

			var modelPrefab = DBUtils.LoadComponent<Rider> (data.riderInfo, "Customization");
			var model = modelPrefab.Clone ();
			model.Init (data);
			model.Reconstruct ();

			model.transform.ResetPRS (_root);
			model.GetComponentsInChildren<Renderer> ().ForEach (r => {
				r.castShadows = false;
				r.receiveShadows = false;
			});
			var modelAnimations = model.GetComponent<CustomizationAnimations> ();
			modelAnimations.SetState (CustomizationAnimations.CustomAnimationStates.IdleStand);
		}

		protected override void OnUpdateReceiver ()
		{
			var riderData = _riderProperty.Get<RiderData> ();
			// With no stored data yet the check is skipped, so the first update always builds a
			// model.
			if (_currentData != null && !_currentData.HasChanges (riderData)) {
				return;
			}

			_currentData = riderData.Clone ();
			SetRiderData (_currentData);
		}

		protected override System.Collections.Generic.IEnumerable<object> GetDataSources ()
		{
			yield return _riderProperty.GetTarget ();
		}
	}
}
