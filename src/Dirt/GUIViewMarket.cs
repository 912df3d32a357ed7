/*
 * A GUI view whose market property reads the market record from the database on every access.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewMarket : GUIView
	{
		public GUIViewMarket()
		{
			
		}

		//---------------------------------
		// market
		//---------------------------------
		public MarketInfo market
		{
			get
			{
				return DB.GetItem<MarketInfo>();
			}
		}
	}
}
