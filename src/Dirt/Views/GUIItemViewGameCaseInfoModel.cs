/*
 * Shows the view's game case as a 3D model under a point transform, and rebuilds it on update or
 * refresh only when the case changes. A rebuild instantiates the case prefab, lets receiveShadows
 * only switch shadow receiving off on its renderers, then parents the model to the point with unit
 * scale and the point's layer.
 */
using UnityEngine;

namespace Vellatix.Dirt.Views {
	public class GUIItemViewGameCaseInfoModel : GUIItemView {
		public GameCaseInfo info { get { return GetItem<GameCaseInfo>(); } }
		public Transform point;
		public bool receiveShadows;

		private GameCaseInfo _currentCaseInfo;
		private GameObject _currentModel;

		protected override void OnUpdateItem() {
			base.OnUpdateItem();
			CheckModel();
		}

		protected override void OnRefresh() {
			base.OnRefresh();
			CheckModel();
		}

		public void CheckModel() {
			if (_currentCaseInfo != info) {
				_currentCaseInfo = info;
				RecreateModel();
			}
		}

		public void RecreateModel() {
			ClearModel();

			if (info != null) {
				GameObject modelGO = DBUtils.InstantiatePrefab(info, point);
				modelGO.transform.parent = transform;

				Renderer[] renderers = modelGO.GetComponentsInChildren<Renderer>(true);
				renderers.ForEach(r => r.receiveShadows &= receiveShadows);

				modelGO.transform.parent = point;
				modelGO.transform.localScale = Vector3.one;
				modelGO.SetChildrenLayer(point.gameObject.layer);
				_currentModel = modelGO;
				_currentCaseInfo = info;
			}
		}

		public void ClearModel() {
			if (_currentModel != null)
				_currentModel.DestroySelf();

			// Clearing the cached case forces the next CheckModel to rebuild.
			_currentCaseInfo = null;
		}
	}
}
