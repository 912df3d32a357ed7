/*
 * Database item for a reward type, naming a popup for item links.
 */
using Vellatix.NGUI;
using UnityEngine;

namespace Vellatix.Dirt
{
	[DBSprite("CounterSprite")]
	public class RewardItemType : DBItem
	{
		public GUIPopupInfo itemLinksPopup;
	}
}
