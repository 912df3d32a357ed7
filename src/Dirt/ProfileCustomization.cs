/*
 * Edits the profile card's cosmetic choices on a working copy of the player data. When one of
 * guiFrames is about to show, Show copies the profile into _playerData and displays the cloned
 * player unit. When any other frame shows, Hide hides the unit and SaveData sends each changed,
 * bought item to the server. The four setters update the copy, then refresh the view or replay the
 * animation, and raise changed. Init must run before Show, because it clones the unit and caches
 * the profile objects.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt {
	public class ProfileCustomization : CustomizationBase {
		public static event Action changed;

		public Transform root;
		public GameObject playerPrefab;
		public RenderTexture cameraTexture;
		public GUIFrame[] guiFrames;

		private static ProfileCustomization _instance;

		private RideUnitLoading _playerUnit;
		private GUIItemViewRidePlayerData _playerView;

		private Profile _profile;
		private ServerProfile _serverProfile;

		private RidePlayerData _playerData;

		public static ProfileCustomization instance {
			get { return _instance; }
		}

		public RidePlayerData playerData {
			get { return _playerData; }
		}

		public ProfileBackgroundInfo backgroundInfo {
			get { return _playerData.profileBackgroundInfo; }
			set {
				_playerData.profileBackgroundInfo = value;
				_playerView.Refresh();
				OnChanged();
			}
		}

		public AvatarInfo avatarInfo {
			get { return _playerData.userAvatarInfo; }
			set {
				_playerData.userAvatarInfo = value;
				_playerView.Refresh();
				OnChanged();
			}
		}

		public ProfileAnimationInfo animationInfo {
			get { return _playerData.profileAnimationInfo; }
			set {
				_playerData.profileAnimationInfo = value;
				PlayCurrentAnimation();
				OnChanged();
			}
		}

		public SmilePackInfo smilePackInfo {
			get { return _playerData.smilesPackInfo; }
			set {
				_playerData.smilesPackInfo = value;
				_playerView.Refresh();
				OnChanged();
			}
		}

		protected override void Init() {
			this.CheckInstance(ref _instance);

			var playerObj = playerPrefab.Clone();
			playerObj.transform.ResetPRS(root);
			_playerUnit = playerObj.GetComponent<RideUnitLoading>();
			_playerUnit.Init(cameraTexture);
			_playerView = _playerUnit.GetComponentInChildren<GUIItemViewRidePlayerData>(true);

			_profile = Profile.instance;
			_serverProfile = AppModules.GetInstance<ServerProfile>();
		}

		void OnEnable() {
			GUIFrameInfo.beforeShow += OnBeforeShow;
		}

		void OnDisable() {
			GUIFrameInfo.beforeShow -= OnBeforeShow;
		}

		/// <summary>
		/// The card is shown with one of guiFrames and hidden, which saves it, once another frame
		/// shows.
		/// </summary>
		void OnBeforeShow(GUIFrameInfo info) {
			// A frame is matched by its loaded prefab. The activeSelf checks stop Show or Hide
			// from repeating when moving between two frames that share the same state.
			bool own = guiFrames.Contains(DBUtils.LoadPrefab<GUIFrame>(info));
			if (own && !root.gameObject.activeSelf)
				Show();
			else if (!own && root.gameObject.activeSelf)
				Hide();
		}

		public void Show() {
			root.gameObject.ChangeActive(true);

			InitPlayerData();

			_playerUnit.SetPlayerData(_playerData);
			_playerUnit.Show();

			OnChanged();
		}

		public void InitPlayerData() {
			_playerData = _profile.ToRidePlayerData();
		}

		public void Hide() {
			root.gameObject.ChangeActive(false);

			_playerUnit.Hide();

			OnChanged();

			SaveData();
		}

		/// <summary>
		/// Returns early before the first Show, while no working copy exists. Each choice is
		/// compared against the profile's stored value.
		/// </summary>
		public void SaveData() {
			if (_playerData == null)
				return;

			CheckSavedItem(backgroundInfo, _profile.profileBackgroundInfo, _serverProfile.ChangeUserBackground);
			CheckSavedItem(avatarInfo, _profile.userAvatarInfo, _serverProfile.ChangeUserAvatar);
			CheckSavedItem(animationInfo, _profile.profileAnimationInfo, _serverProfile.ChangeUserAnimation);
			CheckSavedItem(smilePackInfo, _profile.smilesPackInfo, _serverProfile.ChangeUserSmilePack);
		}

		/// <summary>
		/// Sends only choices that differ from the stored value and are bought. An unbought avatar
		/// that was only previewed leaves the stored avatar unchanged.
		/// </summary>
		private void CheckSavedItem<T>(T item, T current, Func<T, Coroutine> save) where T : IBuyable {
			if (!Equals(item, current) && item.IsBought()) {
				save(item);
			}
		}

		public void PlayCurrentAnimation() {
			_playerUnit.PlayUnitAnimation();
		}

		private void OnChanged() {
			CommonUtils.SafeInvoke(changed);
		}
	}
}
