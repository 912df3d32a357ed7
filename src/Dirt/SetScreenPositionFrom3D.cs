using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Keeps this object over a 3D target by projecting through the target's camera and back
	/// through this object's camera.
	/// </summary>
	public class SetScreenPositionFrom3D : MonoBehaviour
	{
		[SerializeField]
		private Transform			_target;
		
		private Camera				_targetCamera;
		private Camera				_camera;
		
		void Awake()
		{
			// Disabled without a target, so LateUpdate does no work.
			target = _target;
		}
		
		public Transform target
		{
			get
			{
				return _target;
			}
			
			set
			{
				_target = value;
				enabled = _target != null;
				// The camera is looked up only here; Awake passes a target assigned in the inspector
				// through this setter as well.
				_targetCamera = _target == null ? null: NGUITools.FindCameraForLayer(_target.gameObject.layer);
			}
		}
		
		void OnEnable()
		{
			_camera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		void LateUpdate()
		{
			if (_target != null && _targetCamera != null && _camera != null)
			{
				var pos = _targetCamera.WorldToScreenPoint(_target.position);
				// Depth is dropped so the point lands on the near plane of this object's camera.
				pos.z = 0;
				
				var newPos = _camera.ScreenToWorldPoint(pos);
				transform.position = newPos;
			}
		}
	}
}
