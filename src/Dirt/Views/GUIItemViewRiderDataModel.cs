/*
 * Shows a 3D rider preview for the bound RiderData. It builds the model under point from the
 * rider's Customization prefab and rebuilds it only when the bound data changes.
 */
using UnityEngine;
using Vellatix;

namespace Vellatix.Dirt.Views
{
    public class GUIItemViewRiderDataModel : GUIItemView
    {
        public Transform point;

        public RiderData riderData {
            get { return GetItem<RiderData>(); }
        }

        public override bool sourceEnabled {
            get { return true; }
        }

        private RiderData _currentData;
        private GameObject _currentModel;

        public void CheckModel()
        {
            // This is a reference comparison, so a new object triggers a rebuild even when it
            // holds equal values.
            if(_currentData != riderData)
            {
                _currentData = riderData;
                RecreateModel();
            }
        }

        public void RecreateModel()
        {
            ClearModel();
            if(riderData != null)
            {
                var rider = DBUtils.LoadComponent<Rider>(riderData.riderInfo, "Customization").Clone();
                rider.transform.ResetPRS(point);
                rider.Init(riderData);
                rider.Reconstruct();
                rider.gameObject.SetChildrenLayer(point.gameObject.layer, false);
                _currentModel = rider.gameObject;
                _currentData = riderData;
            }
        }

        public void ClearModel()
        {
            if(_currentModel != null)
            {
                _currentModel.DestroySelf();
            }
            // Clearing _currentData makes the next CheckModel rebuild, even for the same data.
            _currentData = null;
        }
    }
}
