/*
 * Every LateUpdate, turns this object's forward axis toward _target, after Update has moved both;
 * the Reset menu command does the same in the editor.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeDamperRotation : MonoBehaviour 
    {
        #region VIEWER PROPERTIES
		[SerializeField]
		private Transform _target;
		#endregion

		#region FIELDS
        private Transform _transform;
		#endregion

		#region UTILS
		private void Awake()
		{
			_transform = transform;
		}

		private void LateUpdate()
		{
			_transform.forward = _target.position - _transform.position;
		}
		#endregion

		#region INSPECTOR
		[ContextMenu("Reset")]
		private void Reset()
		{
			transform.forward = _target.position - transform.position;
		}
		#endregion

		#region DEBUG
		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, _target.position);
		}
		#endregion
    }
}
