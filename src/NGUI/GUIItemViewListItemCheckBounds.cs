/*
 * Holds bounds-check results for a list item as settable properties: a target transform, its local
 * position, whether it is within the inner and outer bounds, a direction and the closest
 * positions. Nothing in this class computes them.
 */
using UnityEngine;

namespace Vellatix.NGUI
{
	public class GUIItemViewListItemCheckBounds : GUIItemView
	{
		public Transform target
		{
			get;
			set;
		}

		public Vector3 targetLocalPosition
		{
			get;
			set;
		}

		public bool inInnerBounds
		{
			get;
			set;
		}

		public bool inOuterBounds
		{
			get;
			set;
		}

		public Vector3 direction
		{
			get;
			set;
		}

		public Vector3 innerClosestPosition
		{
			get;
			set;
		}

		public Vector3 outerClosestPosition
		{
			get;
			set;
		}
	}
}
