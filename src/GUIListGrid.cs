using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Places items in cells from the top left: along the arrangement, maxPerLine to a line (0 is
	/// one line).
	/// </summary>
	public class GUIListGrid : GUIList
	{
		public enum Arrangement
		{
			Horizontal,
			Vertical,
		}

		public Arrangement arrangement;
		public int maxPerLine;
		public float cellWidth = 100;
		public float cellHeight = 100;

		protected override void UpdateElementsPosition(Transform[] list)
		{
			for (int i = 0; i < list.Length; i++)
			{
				int along = maxPerLine > 0 ? i % maxPerLine : i;
				int across = maxPerLine > 0 ? i / maxPerLine : 0;

				var position = arrangement == Arrangement.Horizontal
					? new Vector3(along * cellWidth, -across * cellHeight, 0)
					: new Vector3(across * cellWidth, -along * cellHeight, 0);

				position.z = list[i].localPosition.z;
				list[i].localPosition = position;
			}
		}
	}
}
