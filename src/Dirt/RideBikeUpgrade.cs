/*
 * Swaps the active sub-scene between the ride and an upgrade scene as the upgrade GUI frame is
 * shown or backed out of. The upgrade scene is cloned from its prefab on first show and reused
 * after that. The ride scene is taken from the Ride object in Start.
 */
namespace Vellatix.Dirt
{
	using UnityEngine;

	public class RideBikeUpgrade : MonoBehaviour
	{
		[SerializeField]
		GUIFrameInfo	_upgradeFrame;
		[SerializeField]
		GameObject		_upgradePrefab;

		SubScene		_rideScene;
		SubScene		_upgradeScene;

		void Start()
		{
			_rideScene = Ride.instance.GetComponent<SubScene>();
		}

		void OnEnable()
		{
			GUIModule<GUIFrameInfo>.beforeShow += OnBeforeShow;
			GUIFrames.beforeBack += OnBackFrame;
		}

		void OnDisable()
		{
			GUIModule<GUIFrameInfo>.beforeShow -= OnBeforeShow;
			GUIFrames.beforeBack -= OnBackFrame;
		}

		void OnBackFrame(GUIFormInfo item)
		{
			if (item == _upgradeFrame)
			{
				HideUpgrade();
			}
		}

		void OnBeforeShow(GUIFrameInfo item)
		{
			if (item == _upgradeFrame)
			{
				ShowUpgrade();
			}
		}

		public void ShowUpgrade()
		{
			if (_upgradeScene == null)
			{
				_upgradeScene = _upgradePrefab.GetComponent<SubScene>().Clone();
			}

			SubScene.SetActiveSubScene(_upgradeScene);
		}

		public void HideUpgrade()
		{
			SubScene.SetActiveSubScene(_rideScene);
		}
	}
}
