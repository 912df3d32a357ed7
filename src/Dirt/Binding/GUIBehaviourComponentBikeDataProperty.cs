/*
 * Shows a 3D bike model under a root transform for a BikeData source. On each receiver update it
 * compares the new data with its stored copy via HasChanges. On the first update, or when
 * something differs, it clears the root and builds a fresh model with shadows off.
 */
using Vellatix.Binding;
using Vellatix.Json;
using UnityEngine;

namespace Vellatix.Dirt.Binding
{
	[AddComponentMenu ("Behaviour component/DirtX/BikeData property")]
	public class GUIBehaviourComponentBikeDataProperty : DataReceiver
	{
		[SerializeField]
		private Transform _root;

		[SerializeField]
		[PropertyDelegateSettings (typeof(IDataSource), typeof(BikeData))]
		private PropertyDelegate _bikeProperty;

		private BikeData _currentData;

		protected override bool Init ()
		{
			return _bikeProperty.Initialize<BikeData> ();
		}

		protected void SetBikeData (BikeData data)
		{
			// Destroying the existing children first keeps only one model under the root.
			_root.DestroyChildren ();

			var modelPrefab = BikeInfoUtils.LoadBike (data.info, "Customization");
			var model = modelPrefab.Clone ();
			model.Init (data);
			model.Reconstruct ();

			model.transform.ResetPRS (_root);
			model.GetComponentsInChildren<Renderer> ().ForEach (r => {
				r.castShadows = false;
				r.receiveShadows = false;
			});
		}

		protected override void OnUpdateReceiver ()
		{
			var bikeData = _bikeProperty.Get<BikeData> ();
			if (_currentData != null && !_currentData.HasChanges (bikeData)) {
				return;
			}

			// The Clone result becomes the baseline that the next HasChanges call compares
			// against.
			_currentData = bikeData.Clone ();
			SetBikeData (_currentData);
		}

		protected override System.Collections.Generic.IEnumerable<object> GetDataSources ()
		{
			yield return _bikeProperty.GetTarget ();
		}
	}
}
