namespace Vellatix.Dirt
{
	/// <summary>
	/// A track piece loaded from a DB prefab; its geometry is that of its model.
	/// </summary>
	public class TrackItemCustom : TrackItemModel, ITrackItem
	{
		public string itemName
		{
			get { return name; }
		}
	}
}
