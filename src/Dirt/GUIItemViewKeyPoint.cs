/*
 * Links paired views by key. Views marked source register themselves in a shared list while
 * enabled, and each view looks up the enabled source with the same key and bound item when its own
 * item changes.
 */
using System.Collections.Generic;

namespace Vellatix.Dirt
{
	public class GUIItemViewKeyPoint : GUIItemView
	{
		private static List<GUIItemViewKeyPoint> _points = new List<GUIItemViewKeyPoint>();
		
		private GUIItemViewKeyPoint _point;
		
		public bool source;
		public string key;
		
		/// <summary>
		/// A source view never reports a point, even if the lookup found one.
		/// </summary>
		public bool hasPoint { get { return !source && _point != null; } }
		public GUIItemViewKeyPoint keyPoint { get { return _point; } }
		
		public UnityEngine.Transform keyPointTransform { get { return _point != null ? _point.transform : null; } }
		
		protected override void OnUpdateItem()
		{
			_point = FindPoint(item, key);
		}

		private void OnEnable()
		{
			_points.Add(this);
		}
		
		private void OnDisable()
		{
			_points.Remove(this);
		}
		
		public static GUIItemViewKeyPoint FindPoint(object item, string key)
		{
			foreach (var point in _points)
			{
				if (point.source && point.key == key)
				{
					if (point.item == item)
						return point;
				}
			}
			
			return null;
		}
	}
}
