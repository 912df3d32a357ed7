/*
 * Switches the menu between its own sub-scene and cloned bike and rider sub-scenes as GUI frames
 * show or go back. It also keeps the displayed ride unit in step with the login state. Start
 * clones both preview scenes once and then shows the main scene.
 */
using UnityEngine;

namespace Vellatix.Dirt {
	public class Menu : MonoBehaviour {
		[SerializeField] private Transform _bikePosition;
		[SerializeField] private Transform _riderPosition;

		[SerializeField] private GUIFrameInfo _bikeFrame;
		[SerializeField] private GUIFrameInfo _riderFrame;

		[SerializeField] private GameObject _bikeScenePrefab;
		[SerializeField] private GameObject _riderScenePrefab;

		private SubScene _menuScene;
		private SubScene _bikeScene;
		private SubScene _riderScene;

		private void Start() {
			_menuScene = GetComponent<SubScene>();

			_bikeScene = _bikeScenePrefab.GetComponent<SubScene>().Clone();
			_riderScene = _riderScenePrefab.GetComponent<SubScene>().Clone();

			ShowMainScene();
		}

		private void OnEnable() {
			GUIModule<GUIFrameInfo>.beforeShow += OnBeforeShow;
			GUIFrames.beforeBack += OnBackFrame;

			ServerProfile.loggedIn += RecreateUnit;
			ServerProfile.loggedOut += RecreateUnit;
		}

		private void OnDisable() {
			GUIModule<GUIFrameInfo>.beforeShow -= OnBeforeShow;
			GUIFrames.beforeBack -= OnBackFrame;

			ServerProfile.loggedIn -= RecreateUnit;
			ServerProfile.loggedOut -= RecreateUnit;
		}

		private void OnBeforeShow(GUIFrameInfo info) {
			if (info == _bikeFrame)
				ShowBikeScene();
			else if (info == _riderFrame)
				ShowRiderScene();
		}

		/// <summary>
		/// Going back from the bike or rider frame returns to the main scene, which also rebuilds
		/// the unit.
		/// </summary>
		private void OnBackFrame(GUIFormInfo info) {
			if (info == _bikeFrame || info == _riderFrame)
				ShowMainScene();
		}

		private void ShowBikeScene() {
			SubScene.SetActiveSubScene(_bikeScene);
		}

		private void ShowRiderScene() {
			SubScene.SetActiveSubScene(_riderScene);
		}

		private void ShowMainScene() {
			SubScene.SetActiveSubScene(_menuScene);
			RecreateUnit();
		}

		/// <summary>
		/// When logged in, rebuilds the child RideUnit from the profile's bike and rider data and
		/// places both at their marker transforms. It then sets the bike's local position to its
		/// BikeSize bottom point. When logged out, the unit is cleared. It runs on login, on logout
		/// and on every return to the main scene.
		/// </summary>
		private void RecreateUnit() {
			var isLoggedIn = AppModules.GetInstance<ServerProfile>().isLoggedIn;

			var unit = GetComponentInChildren<RideUnit>();

			if (isLoggedIn) {
				unit.Init(Profile.instance.bikeData, Profile.instance.riderData);
				unit.RecreateUnit();

				unit.bike.transform.ResetPRS(_bikePosition);
				unit.bike.transform.localPosition = unit.bike.GetComponent<BikeSize>().GetBottomPoint();
				
				unit.rider.transform.ResetPRS(_riderPosition);
			} else {
				unit.Clear();
			}
		}
	}
}
