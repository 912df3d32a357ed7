/*
 * Every LateUpdate, sets the local scale to _baseScale plus _scaleFactor times the distance to
 * _target. For example, base (1,1,1), factor (0,0,0.5) and distance 2 give (1,1,2).
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class BikeDamperScale : MonoBehaviour 
    {
        #region VIEWER PROPERTIES
		[SerializeField]
		private Transform _target;

        [SerializeField]
        private Vector3 _scaleFactor;
		#endregion

		#region FIELDS
        private Transform _transform;

        /// <summary>
        /// Serialized so each instance can keep its own rest scale; it defaults to one.
        /// </summary>
        [SerializeField]
        private Vector3 _baseScale = Vector3.one;
		#endregion

		#region UTILS
		private void Awake()
		{
			_transform = transform;
		}

		private void LateUpdate()
		{
            float distance = Vector3.Distance(_target.position, _transform.position);
            _transform.localScale = _baseScale + _scaleFactor * distance;
		}
		#endregion

		#region INSPECTOR
		[ContextMenu("Reset")]
		private void Reset()
		{
			float distance = Vector3.Distance(_target.position, transform.position);
			transform.localScale = _baseScale + _scaleFactor * distance;
		}
		#endregion
    }
}
