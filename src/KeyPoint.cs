using System.Collections.Generic;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A named place in a scene that GUI items are attached to; found by its object's name while
	/// enabled.
	/// </summary>
	public class KeyPoint : MonoBehaviour
	{
		static readonly List<KeyPoint> _points = new List<KeyPoint>();

		void OnEnable()
		{
			_points.Add(this);
		}

		void OnDisable()
		{
			_points.Remove(this);
		}

		public static KeyPoint Find(string name)
		{
			return _points.Find(p => p.name == name);
		}
	}

	/// <summary>
	/// A place in a scene for one DB item and key; found while enabled.
	/// </summary>
	public class KeyPointDBItem : MonoBehaviour
	{
		static readonly List<KeyPointDBItem> _points = new List<KeyPointDBItem>();

		public DBItem item;
		public string key;

		void OnEnable()
		{
			_points.Add(this);
		}

		void OnDisable()
		{
			_points.Remove(this);
		}

		public static KeyPointDBItem Find(DBItem item, string key)
		{
			return _points.Find(p => p.item == item && p.key == key);
		}
	}
}
