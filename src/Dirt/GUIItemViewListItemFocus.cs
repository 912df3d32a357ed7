/*
 * Measures how far a list item sits from a reference point, scaled by maxDistance, in the space of
 * the enclosing scroll view. OnShow resolves the root, so both properties depend on it having run.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewListItemFocus : GUIItemView
	{
		public float maxDistance;

		UIScrollView _scrollRoot;
		Transform _root;
		Transform _transform;
		float _rootScale;

		void Awake()
		{
			_transform = transform;
		}

		protected override void OnShow()
		{
			_scrollRoot = GetComponentInParent<UIScrollView>();
			_root = _scrollRoot != null ? _scrollRoot.transform : transform;
			// With a scroll view, a scale of -1 adds the root's local position, which offsets the
			// item by the scroll panel's displacement. Without one, the root is this transform, so
			// the distance is always 0.
			_rootScale = _scrollRoot != null ? -1 : 0;
		}

		public Vector3 localPosition
		{
			get
			{
				return _root.InverseTransformPoint(_transform.position);
			}
		}

		public float currentDistance
		{
			get
			{
				// For example, an offset of 50 units with maxDistance 100 gives 0.5. A maxDistance
				// of 0 yields infinity or NaN.
				return (localPosition - _root.localPosition*_rootScale).magnitude / maxDistance;
			}
		}
	}
}
