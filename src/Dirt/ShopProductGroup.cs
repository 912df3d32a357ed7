/*
 * Base component for a shop group. Awake first resolves the group info bound to this component and
 * then calls Init, so subclasses can build their products using that info.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
	public abstract class ShopProductGroup : MonoBehaviour {
		
		public ShopProductGroupInfo groupInfo { get; private set; }
		
		#region MonoBehaviour
		
		void Awake() {
			groupInfo = DBUtils.GetDBItem<ShopProductGroupInfo>(this);
			
			Init();
		}
		
		#endregion
		
		#region Methods
		
		protected virtual void Init() {}
		
		#endregion
		
		#region Properties
		
		public abstract List<ShopProductData> products { get; }
		
		#endregion
	} // class ShopProductGroup
} // namespace Vellatix.Dirt
