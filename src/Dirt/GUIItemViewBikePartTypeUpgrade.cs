/*
 * Tracks the parts of one type on the bike currently shown in the customization scene, and how
 * many of them are upgraded. The list is rebuilt when the item changes and, while the view is
 * enabled, on each bikeChanged event. Each rebuild notifies bindings through OnBehaviourUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIItemViewBikePartTypeUpgrade: GUIDBItemView
	{
		/// <summary>
		/// This one list is refilled in place by OnBikeChanged, so bikeParts always returns the
		/// same instance.
		/// </summary>
		List<BikePartInfo> 						_parts = new List<BikePartInfo>();
		
		public BikePartTypeInfo bikePartType
		{ get { return GetItem<BikePartTypeInfo>(); } }
		
		public BikeData currentBikeData
		{ get { return BikeCustomizationPositions.instance.bikeData; } }

		public BikeInfo currentBikeInfo
		{ get { return currentBikeData.info; } }
		
		public List<BikePartInfo> bikeParts
		{ get { return _parts; } }
		
		public int currentProgress
		{ get { return _parts.Count(UpgradableUtils.IsUpgraded); } }
		
		public int maxProgress
		{ get { return bikeParts.Count; } }
		
		/// <summary>
		/// Capped at maxProgress: with 4 of 4 parts upgraded it stays 4 rather than 5.
		/// </summary>
		public int nextProgress
		{ get { return Mathf.Min(currentProgress + 1, maxProgress); } }
		
		public bool hasUpgrades
		{ get { return currentProgress < maxProgress; } }
		
		public BikePartInfo nextPart
		{ get { return _parts.FirstOrDefault(UpgradableUtils.IsNonUpgraded); } }
		
		protected override void OnUpdateItem()
		{
			OnBikeChanged();
		}
		
		void OnEnable()
		{
			BikeCustomizationPositions.bikeChanged += OnBikeChanged;
		}
		
		void OnDisable()
		{
			BikeCustomizationPositions.bikeChanged -= OnBikeChanged;
		}
		
		void OnBikeChanged()
		{
			// With no scene instance, bike or item, the list is emptied, so progress reads 0 of 0
			// and hasUpgrades is false.
			if (BikeCustomizationPositions.instance == null || currentBikeData == null || item == null)
			{
				_parts.Clear();
			}
			else
			{
				_parts.SetItems(BikeInfoUtils.GetParts(currentBikeInfo, bikePartType));
			}
			
			OnBehaviourUpdated();
		}
	}
}
