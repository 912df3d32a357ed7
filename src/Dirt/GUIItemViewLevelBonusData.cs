/*
 * Item view that presents a level bonus entry, formatting its value and flagging whether it grants
 * anything.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewLevelBonusData : GUIItemView
	{
		public LevelBonusData bonusData
		{
			get
			{
				return GetItem<LevelBonusData>();
			}
		}

		public LevelBonusCounterInfo bonusItem
		{
			get
			{
				return bonusData.item;
			}
		}

		public int bonusValue
		{
			get
			{
				return bonusData.value;
			}
		}

		public string bonusTitle
		{
			get
			{
				// Formats bonusValue using the bonus item's ValueFormat text.
				return DBText.GetText(bonusItem, "ValueFormat", bonusValue);
			}
		}

		public bool hasBonus
		{
			get
			{
				// Zero or negative values count as no bonus.
				return bonusValue > 0;
			}
		}

		public bool important
		{
			get
			{
				return bonusData.important;
			}
		}
	}
}
