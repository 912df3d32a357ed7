/*
 * Registry of on-screen anchor points for game resources that effects can fly to. Each view adds
 * itself to a static set while shown and removes itself when hidden, and lookups search that set
 * by resource info.
 */
using System.Collections.Generic;
using Vellatix.Collections;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewGameResourcePoint : GUIView
	{
		/// <summary>
		/// Holds only currently shown points, since entries are added in OnShow and removed in
		/// OnHide.
		/// </summary>
		private static HashSet<GUIViewGameResourcePoint> _points = new HashSet<GUIViewGameResourcePoint>();

		[SerializeField]
		private GameCounterInfo _gameResourceInfo;

		[SerializeField]
		private Transform _point;

		public GameCounterInfo gameResourceInfo
		{
			get
			{
				return _gameResourceInfo;
			}
		}

		public Transform point
		{
			get
			{
				return _point;
			}
		}

		public static GUIViewGameResourcePoint GetPoint(GameCounterInfo info)
		{
			// Skips entries without a point transform; with several shown points for one resource,
			// which one is returned is not defined by the set.
			return _points.FirstOrDefault(p => p._point != null && p.gameResourceInfo == info);
		}

		public static bool HasPoint(GameCounterInfo info)
		{
			return GetPoint(info) != null;
		}

		void Awake()
		{
			// Falls back to this view's own transform when no anchor is assigned.
			if(_point == null)
			{
				_point = transform;
			}
		}

		protected override void OnShow()
		{
			_points.Add(this);
		}

		protected override void OnHide()
		{
			_points.Remove(this);
		}
	}
}
