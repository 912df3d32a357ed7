/*
 * Track piece that forwards its start offset, end offset and length to the referenced TrackModel,
 * so model has to be assigned.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class TrackItemModel : TrackItemBase
	{
		static int _loop;

		public TrackModel model;

		public override Vector3 deltaStart
		{
			get { return model.deltaStart; }
		}

		public override Vector3 deltaEnd
		{
			get { return model.deltaEnd; }
		}

		public override float length
		{
			get { return model.length; }
		}
	}
}
