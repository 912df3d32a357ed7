/*
 * Drives the hangar camera rig toward a target pose each frame. SetCameraPoint chooses the mode.
 * For the root point, a free-scroll coroutine turns the 0..1 scroll value into a sideways offset
 * from center. It snaps to the nearest main menu point when close enough. For any other point, the
 * camera follows that point's camera transform. A separate update coroutine eases the transform
 * toward the target position and rotation, and nearestPointChanged fires when the nearest menu
 * point changes.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt
{
	public class HangarMenuCamera : MonoBehaviour
	{
		public Transform cameraScale;

		public static event System.Action nearestPointChanged;

		public HangarPoint rootPoint;
		
		public Transform leftPoint;
		public Transform rightPoint;

		public HangarPoint currentPoint;
		public Transform center;
		public Vector2 size;
		/// <summary>
		/// Normalized position along the hangar strip; FocusOnPoint writes it, and the free-scroll
		/// coroutine clamps it to 0..1 each frame.
		/// </summary>
		public float scroll;
		public float maxWidth;
		/// <summary>
		/// Horizontal distance between leftPoint and rightPoint, measured once in Start; scroll
		/// offsets are scaled by it.
		/// </summary>
		public float width;
		
		public float cameraMoveTime = 0.25f;
		
		public float moveStrength = 8.0f;
		public float rotateStrength = 8.0f;
		
		private Vector3 _targetPosition;
		private Quaternion _targetRotation;
		private Vector3 _targetScale;
		
		public bool canFocus = true;

		private HangarPoint _nearestPoint;
		public HangarPoint nearestPoint
		{
			get
			{
				return _nearestPoint;
			}
			private set
			{
				if( _nearestPoint != value )
				{
					_nearestPoint = value;

					// Raised only on a real change. SetCameraPoint clears _nearestPoint directly,
					// which skips this event, so the next free-scroll frame raises it again.
					nearestPointChanged.SafeInvoke();
				}
			}
		}
		
		void Start()
		{
			width = Mathf.Abs( rightPoint.position.x - leftPoint.position.x );
		}
		
		public void SetCameraPoint( HangarPoint point )
		{
			// This also stops C_UpdateCamera, which is why that coroutine is restarted at the end.
			StopAllCoroutines();

			if( point == rootPoint )
			{
				this.StartCoroutine( C_SetCameraDefaultPoint, point );
			}
			else
			{
				_nearestPoint = null;
				
				this.StartCoroutine( C_SetCameraPoint, point );
			}

			point.Select();

			this.RestartCoroutine( C_UpdateCamera );
		}
		
		IEnumerator C_SetCameraPoint( HangarPoint point )
		{
			currentPoint = point;
			
			Transform target = point.cameraPoint;
				
			// Re-reads the target's pose every frame, so a moving cameraPoint is followed until
			// the coroutine is stopped or the transform is destroyed.
			while( target != null )
			{				
				_targetPosition = target.position;
				_targetRotation = target.rotation;
				_targetScale = target.localScale;
				
				yield return 0;
			}
		}
		
		IEnumerator C_SetCameraDefaultPoint( HangarPoint point )
		{
			currentPoint = point;
				
			while( true )
			{
				scroll = Mathf.Clamp01( scroll );

				// Centered on scroll 0.5: with width 10, scroll 0.5 gives offset 0 and scroll 1
				// gives +5.
				float scrollWidth = (scroll - 0.5f) * width;
					
				float max = maxWidth * 0.5f;
				float delta = Mathf.Abs( scrollWidth ) - max;
				float angle = 0.0f;
			
				// Past half of maxWidth the offset is clamped and the excess becomes yaw: with
				// maxWidth 8 and offset 5, delta is 1, the offset becomes 4 and the angle is -45
				// degrees.
				if( delta > 0.0f )
				{
					scrollWidth = Mathf.Clamp( scrollWidth, -max, max );

					angle = 45.0f * delta * -Mathf.Sign( scrollWidth );
				}

				nearestPoint = GetNearestPoint();

				float pointDistance = GetPointDistance( _nearestPoint );
					
				// Within 0.05 scroll of the nearest menu point, the camera targets that point's
				// focusPoint, or its cameraPoint if no focusPoint is set.
				if( pointDistance <= 0.05f && canFocus == true )
				{
					Transform t = _nearestPoint.focusPoint ?? _nearestPoint.cameraPoint;

					_targetPosition = t.position;
					_targetRotation = t.rotation;
				}
				else
				{
					_targetPosition = center.position + new Vector3( scrollWidth, 0.0f, 0.0f );
					_targetRotation = Quaternion.Euler( 0.0f, angle, 0.0f );
				}

				_targetScale = Vector3.one;
				
				yield return 0;
			}
		}
		
		IEnumerator C_UpdateCamera()
		{
			Transform cameraTransform = transform;
				
			while( true )
			{
				float delta = Time.deltaTime;
				
				// Position and rotation spring toward their targets using the frame delta, while
				// scale is applied at once.
				Vector3 position = NGUIMath.SpringLerp( cameraTransform.position, _targetPosition, moveStrength, delta );
				Quaternion rotation = LerpQuaternion( cameraTransform.rotation, _targetRotation, rotateStrength, delta );
				
				cameraTransform.position = position;
				cameraTransform.rotation = rotation;

				cameraScale.localScale = _targetScale;
				
				yield return 0;
			}
		}
		
		private float GetPointDistance( HangarPoint point )
		{
			float pointScroll = GetMenuPointScroll( point );
			return Mathf.Abs( scroll - pointScroll );
		}
		
		private static Quaternion LerpQuaternion( Quaternion from, Quaternion to, float strength, float delta )
		{
			return Quaternion.Lerp( from, to, NGUIMath.SpringLerp( strength, delta ) );
		}
		
		public float GetMenuPointScroll( HangarPoint point )
		{
			// Inverted mapping: a menu point at rightPoint's x gives 0, at leftPoint's x gives 1,
			// and halfway gives 0.5. InverseLerp clamps, so points outside that span give 0 or 1.
			return 1.0f - Mathf.InverseLerp( leftPoint.position.x, rightPoint.position.x, point.menuPoint.position.x );
		}
		
		public void FocusOnPoint( HangarPoint point )
		{
			scroll = GetMenuPointScroll( point );
		}
		
		private HangarPoint GetNearestPoint()
		{
			HangarMenuPoint[] points = HangarMenu.instance.mainMenuPoints;
				
			HangarPoint nearestPoint = null;
			float minDistance = float.MaxValue;
				
			foreach( HangarMenuPoint point in points )
			{
				float pointScroll = GetMenuPointScroll( point );
					
				float distance = Mathf.Abs( scroll - pointScroll );
					
				// Strict less-than keeps the earlier of two equally near points in mainMenuPoints
				// order.
				if( distance < minDistance )
				{
					minDistance = distance;
					nearestPoint = point;
				}
			}
				
			return nearestPoint;
		}
		
		void OnDrawGizmos()
		{
			if( center == null )
			{
				return;
			}
			
			Gizmos.color = Color.green;
			
			// Editor gizmo: draws the span of maxWidth around center that the free-scroll offset
			// is clamped to.
			Vector3 diff = new Vector3( maxWidth * 0.5f, 0.0f, 0.0f );
			
			Gizmos.DrawLine( center.position + diff, center.position - diff );
			
			Camera camera = GetComponentInChildren<Camera>();
			
			if (camera == null)
			{
				return;
			}
			
			Gizmos.DrawLine( center.position, camera.transform.position );
			Gizmos.DrawLine( transform.position, camera.transform.position );
		}
	}
}
