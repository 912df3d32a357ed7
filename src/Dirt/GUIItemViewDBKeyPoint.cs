/*
 * Links a DB item view to a scene KeyPoint. The point is looked up by the item's name plus a
 * configured suffix each time the item changes.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewDBKeyPoint : GUIDBItemView
	{
		[SerializeField]
		string _key;

		KeyPoint _point;

		public bool hasPoint
		{
			get { return _point != null; }
		}

		public KeyPoint keyPoint
		{
			get { return _point; }
		}

		public Transform keyPointTransform
		{
			get { return _point != null ? _point.transform : null; }
		}

		protected override void OnUpdateItem()
		{
			// The point properties treat a null lookup result as no point.
			_point = KeyPoint.Find(dbItem.name + _key);
		}
	}
}
