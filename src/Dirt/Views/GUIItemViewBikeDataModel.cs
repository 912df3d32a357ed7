/*
 * Keeps a 3D model of the shown bike under point. CheckModel rebuilds only when the shown bike
 * differs from the one last built. RecreateModel removes the old model, clones the prefab and
 * builds it from the bike data. It then places the model under point at unit scale, on point's
 * layer.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewBikeDataModel : GUIItemView
    {
        public Transform point;
        public GameObject prefab;

        private BikeData _currentData;
        private GameObject _currentModel;

        public BikeData bikeData { get { return GetItem<BikeData>(); }}
        public override bool sourceEnabled { get { return true; }}

        public void CheckModel()
        {
            // ClearModel resets _currentData to null, which is why RecreateModel records the bike
            // again after building it.
            if(_currentData != bikeData)
            {
                _currentData = bikeData;
                RecreateModel();
            }
        }

        public void RecreateModel()
        {
            ClearModel();

            // When no bike is shown, the old model is still removed and nothing replaces it.
            if(bikeData != null)
            {
                var model = prefab.Clone();
                // Reconstruct runs while the clone sits under this view; the model moves under
                // point only afterwards.
                model.transform.parent = transform;

                var constructor = model.GetComponent<BikeConstructor>();
                constructor.Reconstruct(bikeData);

                model.transform.parent = point;
                BikeUtils.ResetBikeLocalPosition(model.transform);
                model.transform.localScale = Vector3.one;
                model.SetChildrenLayer(point.gameObject.layer);

                _currentModel = model;
                _currentData = bikeData;
            }
        }

        public void ClearModel()
        {
            if(_currentModel != null)
            {
                _currentModel.DestroySelf();
            }

            _currentData = null;
        }
    }
}
