using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// A track piece loaded from a DB prefab; its geometry is that of its model.
	/// </summary>
	public class TrackItemCustom : TrackItemBase, ITrackItem
	{
		public TrackModel model;

		public string itemName
		{
			get { return name; }
		}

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
