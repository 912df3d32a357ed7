/*
 * Exposes an attempt entry's readiness and index for one row in a grind point's attempt list.
 */
namespace Vellatix.Dirt.Views
{
	public class GUIItemViewGrindPointAttemptEntry : GUIItemView
	{
		public GrindPointAttemptEntry entry
		{
			get { return this.GetItem<GrindPointAttemptEntry>(); }
		}

		public bool ready
		{
			get { return entry.ready; }
		}

		public int index
		{
			get { return entry.index; }
		}
	}
}
