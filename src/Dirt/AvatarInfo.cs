/*
 * Describes an avatar item whose stored type, quality and prices are exposed through the buying
 * and reward interfaces, and whose lock requirements always come back as an empty array, so
 * nothing locks it.
 */
using UnityEngine;
using Vellatix.Dirt.Common;

namespace Vellatix.Dirt
{
	[DBTexture("Icon")]
	[DBTextureInfo]
	public class AvatarInfo:DBItem, IBuyable,IRewardableItem,IUnique, ILockable
	{
		[NotNullField, DBItemMetaField]
		public RewardItemType type;
		[NotNullField, DBItemMetaField]
		public ItemQuality quality;
		public int index;

		PaymentData[] IBuyable.prices{ get { return prices; } }
		[NotNullField, DBItemMetaField]
		public PaymentData[] prices;
		[NotNullField, DBItemMetaField]
		public CurrencyRewardData[] exchangeRewards;

		ItemQuality IRewardableItem.quality{
			get{ 
				return quality;
			}
		}
		RewardItemType IRewardableItem.type{
			get{ 
				return type; 
			}
		}
		ItemLockData[] ILockable.lockItems { 
			get { 
				return ArrayUtils.EmptyArray<ItemLockData> (); 
			} 
		}
		/// <summary>
		/// The uniqueness name is the inherited item name.
		/// </summary>
		string IUnique.name{ get { return base.name; } }
	}
}
