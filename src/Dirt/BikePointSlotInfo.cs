/*
 * Defines one bike point slot: its bike, scene, index, locks, stages and levels. It serves as the
 * key under which BikeLevelPoints stores the slot's entry, and it returns that entry through
 * ICompletable.
 */
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	public class BikePointSlotInfo : DBItem, ILockable, ICompletable, IUnique
	{
		[NotNullField, DBItemMetaField]
		public BikeInfo bike;
		
		[NotNullField, DBItemMetaField]
		public RideSceneInfo sceneInfo;

		[DBItemMetaField]
		public int index;
		
		[NotNullField, DBItemMetaField]
		public ItemLockData[] lockItems;
		
		[NotNullField, DBItemMetaField]
		public BikePointStageInfo[] stages;
		
		[NotNullField, DBItemMetaField]
		public BikePointLevelInfo[] levels;
		
		ItemLockData[] ILockable.lockItems {
			get {
				return lockItems;
			}
		}
		
		/// <summary>
		/// Returns null if the module never registered this slot.
		/// </summary>
		ICompletableEntry ICompletable.GetEntry ()
		{
			return AppModules.GetInstance<BikeLevelPoints> ().GetSlotEntry (this);
		}
		
		string IUnique.name {
			get {
				return this.name;
			}
		}

	}
}
