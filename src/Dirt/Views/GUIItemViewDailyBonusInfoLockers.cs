/*
 * Shows the timer lock on a daily bonus. The bound bonus's first timer lock item is cached on
 * bind, and its count is treated as the required seconds.
 */
using Vellatix.Collections;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewDailyBonusInfoLockers : GUIDBItemView
	{
		private ItemLockData _itemLockData;
		
		public DailyBonusInfo info { get { return GetItem<DailyBonusInfo>(); } }
		
		public LockedTimerInfo timerInfo { get { return (LockedTimerInfo)_itemLockData.item; } }
		public LockedTimerEntry timer { get { return AppModules.GetInstance<ProfileTimers>().GetEntry(timerInfo); } }
		public bool timerStarted { get { return timer.started; } }
		/// <summary>
		/// Clamped at zero; for example, 60 seconds required and 75 elapsed gives 0.
		/// </summary>
		public float timeLeft { get { return UnityEngine.Mathf.Max(0, _itemLockData.count - timer.secondsElapsed); } }
		
		protected override void OnUpdateItem()
		{
			_itemLockData = info.lockItems.First(i => i.item is LockedTimerInfo);
		}
	}
}
