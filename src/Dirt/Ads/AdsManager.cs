/*
 * Builds the ads runtime on Awake. Each enabled AdsModuleInfo from the DB becomes a child
 * AdsModule, initialized if needed. The capability flags record whether any enabled module
 * supports rewarded, context or banner ads, and one AdsTargetEntry is created per AdsTargetInfo.
 * Readiness queries the modules, and a profile reload passes the server data to each target entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Vellatix.Json;
using System.Collections;

namespace Vellatix.Dirt.Ads
{
	public class AdsManager : MonoBehaviour, IProfileLoader
	{
		bool							_hasRewardedAdsModule;		
		bool							_hasContextAdsModule;
		bool							_hasBannerAdsModule;

		Dictionary<AdsModuleInfo, AdsModule>			_modules = new Dictionary<AdsModuleInfo, AdsModule>();
		Dictionary<AdsTargetInfo, AdsTargetEntry>		_targets = new Dictionary<AdsTargetInfo, AdsTargetEntry>();

		#region Public interface
		public	ICollection<AdsModule>		modules { get { return _modules.Values; } }
		public	bool						hasRewardedAdsModule { get { return _hasRewardedAdsModule; } }		
		public	bool						hasContextAdsModule { get { return _hasContextAdsModule; } }		
		public	bool						hasBannerAdsModule { get { return _hasBannerAdsModule; } }		
		#endregion

		#region Monobehaviour
		void Awake()
		{
			LinkedList<AdsModuleInfo>	moduleInfos = DB.GetItems<AdsModuleInfo>().Where(i => i.enabled).ToLinkedList();

			_hasRewardedAdsModule = moduleInfos.Any(i => i.rewardedAds);	
			_hasContextAdsModule = moduleInfos.Any(i => i.contextAds);
			_hasBannerAdsModule = moduleInfos.Any(i => i.bannerAds);
			
			foreach (AdsModuleInfo moduleInfo in moduleInfos)
			{
				AdsModule	module = moduleInfo.InstantiatePrefab<AdsModule>(transform);
				// Dictionary.Add throws on a duplicate key, so each module info must appear once.
				_modules.Add(moduleInfo, module);

				if (!module.isInitialized)
				{
					module.Initialize();
				}
			}

			foreach (AdsTargetInfo item in DB.GetItems<AdsTargetInfo>())
			{
				_targets.Add(item, new AdsTargetEntry(item));
			}
		}
		#endregion

		#region Implementation of Ads
		public AdsTargetEntry GetTargetEnrty(AdsTargetInfo item)
		{
			return _targets.GetValue(item);
		}

		public bool IsReady(AdsTargetInfo item)
		{
			// True as soon as any module reports the target ready; false when no modules exist.
			return modules.Any(m => m.IsAdsTargetReady(item));
		}

		#endregion

		#region IProfileLoader
		void IProfileLoader.Reload(bool reset, ServerProfileData data)
		{
			_targets.Values.ForEach(t => t.Reload(data));
		}

		string IProfileLoader.name
		{
			get { return base.name; }
		}
		#endregion		
	}
}
