/*
 * Keeps one ride camera per player. Awake resolves the scene's camera prefab from the current
 * scene info. SetPlayers grows or shrinks the camera list to match the players, maps each player
 * to a camera by index, and splits the screen into viewport rects. The ride's respawn and die
 * events retarget that player's camera to the bike or to the ragdoll. The enabled flag is stored,
 * so cameras laid out later match the last SetCamerasEnabled call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class RideCameraModule : MonoBehaviour
	{
		[SerializeField]
		private GameObject _cameraPrefab;
		private GameObject _sceneCameraPrefab;

		private readonly List<RideCamera> _cameras = new List<RideCamera>();
		private readonly Dictionary<IRidePlayer, RideCamera> _playerCameras = new Dictionary<IRidePlayer, RideCamera>();

	    private bool _camerasEnabled = true;

	    void Awake()
	    {
            var sceneInfo = Scenes.instance.currentScene;

            if (sceneInfo == null)
            {
                Debug.LogError("Unknown scene info");
                // Falls back to the database's RideSceneInfo item so a camera can still be loaded.
                sceneInfo = DB.GetItem<RideSceneInfo>();
            }

	        var camRef = sceneInfo.Load<ObjectRefInfo>("Camera");
            if (camRef == null)
            {
                Debug.LogError("No scene camera reference");
                return;
            }

            _sceneCameraPrefab = camRef.GetTarget<GameObject>();

	        if (_sceneCameraPrefab == null)
	        {
                Debug.LogError("Scene camera reference empty");
            }
	    }

	    /// <summary>
	    /// Each ride camera is a clone of the scene camera prefab with a clone of _cameraPrefab.
	    /// ResetPRS is applied to the ride camera with this module's transform, and to the player
	    /// camera with the ride camera's cameraTransform.
	    /// </summary>
	    private RideCamera CreateCamera()
		{
			var playerCam = _cameraPrefab.Clone();
			
			var rideCam = _sceneCameraPrefab.Clone().GetComponent<RideCamera>();
			rideCam.transform.ResetPRS(transform);
			playerCam.transform.ResetPRS(rideCam.cameraTransform);
			return rideCam;
		}

		public void ResetCameras()
		{
			// Moves every current camera to the track start's camera point, in both position and
			// rotation.
			var trackStart = Ride.instance.trackStart;

			foreach (var rideCamera in _cameras)
			{
				rideCamera.transform.position = trackStart.cameraStartPoint.position;
				rideCamera.transform.rotation = trackStart.cameraStartPoint.rotation;
			}
		}

		public void SetPlayers(IList<IRidePlayer> players)
		{
			// Cleared first because Dictionary.Add throws on a key that is already present; the
			// same player listed twice would still throw below.
			_playerCameras.Clear();

			// Surplus cameras are destroyed from the front of the list, and any shortfall is
			// filled by appending new ones. Player i then gets camera i.
			while (_cameras.Count > players.Count)
			{
				var cam = _cameras[0];
				cam.DestroyGameObject();
				_cameras.RemoveAt(0);
			}
			
			while (_cameras.Count < players.Count)
			{
				_cameras.Add(CreateCamera());
			}

			for (int i = 0; i < players.Count; ++i)
			{
				var player = players[i];
				var rideCamera = _cameras[i];
				
				_playerCameras.Add(player, rideCamera);
			}
			
			// The grid has two columns and ceil(n/2) rows. Example: with 3 players there are 2
			// rows and 2 used columns, player 2 goes to column 0 of row 1, and the bottom-right
			// cell stays empty.
			int colCount = 2;
			int rowCount = Mathf.CeilToInt((float)players.Count / colCount);

			int usedColCount = Mathf.Min(players.Count, colCount);
			Debug.Log(usedColCount + "/" + rowCount);
			var twoPlayers = players.Count == 2;
			for (int i = 0; i < players.Count; ++i)
			{
				int col = i % colCount;
				int row = i / colCount;

				IRidePlayer player = players[i];
				RideCamera rideCam = _playerCameras.GetValue(player);
				
				// With exactly two players, row and column are swapped in the call, giving cols 1
				// and rows 2. Both views are full width and half height, with player 0 on top and
				// player 1 below. A single player gets a 1x1 grid and fills the screen.
				if (twoPlayers)
				{
					SetCameraRect(rideCam, row, col, rowCount, usedColCount);
				}
				else
				{
				SetCameraRect(rideCam, col, row, usedColCount, rowCount);
				}
			}
		}

		void SetCameraRect(RideCamera rideCamera, int col, int row, int cols, int rows)
		{
			var camera = rideCamera.GetComponentInChildren<Camera>();
			if (camera == null)
			{
				Debug.LogError("No camera in rideCamera");
				return;
			}

			SetCameraRect(camera, col, row, cols, rows);
		}

		void SetCameraRect(Camera camera, int col, int row, int cols, int rows)
		{
			// Viewport y starts at the bottom, so rows are flipped to put row 0 on top. Example:
			// cols 2, rows 2, col 1, row 0 gives a rect at (0.5, 0.5) of size 0.5 by 0.5.
			Vector2 size = new Vector2(1f / cols, 1f / rows);
			Vector2 pos = new Vector2((float)col / cols, (float)(rows - row - 1) / rows);

			camera.rect = new Rect(pos, size);
			bool firstCam = col == 0 && row == 0;
			// Only the top-left view is tagged MainCamera, so Camera.main resolves to player 0's
			// view.
			camera.tag = firstCam ? "MainCamera" : "Untagged";

            camera.enabled = _camerasEnabled;
		}
		
		//================================================================================
		// Events
		//================================================================================
		void OnEnable()
		{
			Ride.playerRespawn += OnPlayerRespawn;
			Ride.playerDie += OnPlayerDie;
		}

		void OnDisable()
		{
			Ride.playerRespawn -= OnPlayerRespawn;
			Ride.playerDie -= OnPlayerDie;
		}

		/// <summary>
		/// On respawn the camera follows the bike again and UpdateImmediate snaps it there.
		/// </summary>
		void OnPlayerRespawn(IRidePlayer player)
		{
			var camera = _playerCameras.GetValue(player);
			if (camera != null)
			{
				var bike = player.unit.bike;
				camera.SetTarget(bike.transform);
				camera.UpdateImmediate();
			}
		}

		void OnPlayerDie(IRidePlayer player)
		{
			var camera = _playerCameras.GetValue(player);
			if (camera != null)
			{
				var ragDoll = player.unit.riderRagdoll;
				// On death the camera follows the first Rigidbody in the ragdoll with no snap, so
				// it moves there at its normal rate.
				camera.SetTarget(ragDoll.GetComponentInChildren<Rigidbody>().transform);
			}
		}

        /// <summary>
        /// The stored flag also applies to cameras laid out by later SetPlayers calls.
        /// </summary>
        public void SetCamerasEnabled(bool enabled)
        {
            _camerasEnabled = enabled;

            foreach (var rideCamera in _cameras)
            {
                var camera = rideCamera.GetComponentInChildren<Camera>();
                if (camera == null)
                {
                    Debug.LogError("No camera in rideCamera");
                    continue;
                } 
                
                camera.enabled = _camerasEnabled;
            }
        }
	}
}
