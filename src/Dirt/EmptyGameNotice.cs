/*
 * A notice source that never has anything to show; its count is always zero.
 */
namespace Vellatix.Dirt
{
	public class EmptyGameNotice : GameNotice
	{
		#region GameNotice implementation

		public override int GetNoticesCount ()
		{
			return 0;
		}

		#endregion
	}
}
