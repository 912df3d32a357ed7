/*
 * Lists the styles that BikeInfoUtils returns for the bike item.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikeStyles: GUIDBItemView
	{
		public BikeInfo bike
		{ get { return GetItem<BikeInfo>(); } }
		
		public BikeStyleInfo[] styles
		{ get { return BikeInfoUtils.GetStyles(bike); } }

	}
}
