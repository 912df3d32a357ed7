/*
 * Shows one bike style and its icon, whether it is equipped, and lets the player equip or buy it.
 * While enabled, the view refreshes whenever ProfileBikes raises profileBikeChanged.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikeStyleInfo: GUIDBItemView
	{
		/// <summary>
		/// Assigned in OnShow. The equipped property and G_Equip read it, so they need OnShow to
		/// have run first.
		/// </summary>
		ProfileBikes 		_profileBikes;
		
		public BikeStyleInfo styleInfo
		{ get { return GetItem<BikeStyleInfo>(); } }
		
		public Texture2D icon
		{ get { return DBUtils.Load<ObjectRefInfo>(dbItem, "Obj").GetTarget<Texture2D>(); } }
		
		public bool equipped
		{ get { return _profileBikes.GetBikeStyle(styleInfo.bike) == styleInfo; } }
		
		protected override void OnShow()
		{
			_profileBikes = AppModules.GetInstance<ProfileBikes>();	
		}
		
		public void G_Equip()
		{
			// A style that is not yet upgraded is only logged, not equipped.
			if(UpgradableUtils.IsUpgraded(styleInfo))
			{
				Debug.Log("Equip: " + styleInfo);
				_profileBikes.SetBikeStyle(styleInfo.bike, styleInfo);
			}
			else
			{
				Debug.Log("Can't equip: " + styleInfo);
			}
		}
		
		public void G_Buy()
		{
			UpgradableUtils.UpgradeItem(styleInfo);
		}

		void OnEnable()
		{
			ProfileBikes.profileBikeChanged += OnBehaviourUpdated;
		}
		
		void OnDisable()
		{
			ProfileBikes.profileBikeChanged -= OnBehaviourUpdated;						
		}
	}
}
