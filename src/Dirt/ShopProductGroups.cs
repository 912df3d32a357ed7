/*
 * Registry that instantiates one ShopProductGroup prefab per group info under this transform on
 * Awake, then serves lookups by info.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {

	public class ShopProductGroups : MonoBehaviour {
		
		Dictionary<ShopProductGroupInfo, ShopProductGroup> _groups = new Dictionary<ShopProductGroupInfo, ShopProductGroup>();
		
		#region MonoBehaviour
		
		void Awake() {
			foreach (var info in DB.GetItems<ShopProductGroupInfo>()) {
				var entry = DBUtils.InstantiatePrefab<ShopProductGroup>(info, transform);
				
				// Dictionary.Add throws if the same info is returned twice.
				_groups.Add(info, entry);
			}
		}
		
		#endregion
		
		#region Methods
		
		public ShopProductGroup GetGroup(ShopProductGroupInfo item) { return _groups.GetValue(item); }
		
		#endregion
	} // class ShopProductGroups
} // namespace Vellatix.Dirt
