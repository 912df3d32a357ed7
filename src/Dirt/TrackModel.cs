/*
 * Stores a track model's start and end points in local space and exposes them both as offsets and,
 * through the transform, as world positions. Length is the absolute z distance between the two
 * offsets, so start z 10 and end z 2 give a length of 8.
 */
using System;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrackModel : MonoBehaviour
	{
		public enum Pivot
		{
			Default,
			Left,
			Center,
			Right,
			Zero
		}

		[SerializeField]
		private MeshFilter _model;

		[SerializeField]
		private Pivot _xPivot;

		[SerializeField]
		private Vector3 _startPoint;
		
		[SerializeField]
		private Vector3 _endPoint;

		public Vector3 deltaStart
		{
			get { return _startPoint; }
		}

		public Vector3 deltaEnd
		{
			get { return _endPoint; }
		}

		public Vector3 start
		{
			get { return transform.TransformPoint(deltaStart); }
		}

		public Vector3 end
		{
			get { return transform.TransformPoint(deltaEnd); }
		}

		public float length
		{
			get
			{
				return Math.Abs(deltaEnd.z - deltaStart.z);
			}
		}
	}
}
