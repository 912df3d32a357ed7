/*
 * Previews one player's bike and rider for the loading screen and exposes the player data for
 * binding. Init sends the camera to its render texture. SetPlayerData stores the data and notifies
 * bound views. Show rebuilds the unit from that data and places it at the optional bike and rider
 * points.
 */
namespace Vellatix.Dirt
{
	using UnityEngine;
	using Vellatix.Binding;

    public class RideUnitLoading : DataSource
	{
		public Transform bikePoint;
		public Transform riderPoint;

		public RideUnit unit;
		public Camera camera;

		RidePlayerData _playerData;
		public RidePlayerData playerData { get { return _playerData; } }
		public bool hasPlayerData { get { return playerData != null; } }

		RenderTexture _cameraTexture;
		public RenderTexture cameraTexture { get { return _cameraTexture; } }

		public void Init(RenderTexture cameraTexture)
		{
			_cameraTexture = cameraTexture;
			camera.targetTexture = _cameraTexture;
			// Makes the camera take the new target texture's proportions.
			camera.ResetAspect();
		}

		public void SetPlayerData(RidePlayerData player)
		{
			_playerData = player;

			OnDataChanged();
		}

		public void Show()
		{
			if (_playerData != null)
			{
				unit.Init(playerData.bikeData, playerData.riderData);
				unit.RecreateUnit();
				if (bikePoint != null)
				{
					unit.bike.MoveBikeAt(bikePoint);
				}

				if (riderPoint != null)
				{
					unit.rider.transform.ResetPRS(riderPoint);
				}
			}
		}

		public void Hide()
		{
			unit.Clear();
		}

		public void PlayUnitAnimation()
		{
			if (unit.rider == null)
			{
				Debug.LogWarning("No rider");
				return;
			}

			var animator = unit.rider.GetComponent<Animator>();
			// Expects player data to be set, because the animation index is read from it.
			var animationIndex = _playerData.profileAnimationInfo.animationIndex;
			animator.SetInteger("ProfileAnimationIndex", animationIndex);
			animator.SetTrigger("PlayProfileAnimation");
		}
	}
}
