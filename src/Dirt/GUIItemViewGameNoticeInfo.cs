/*
 * Shows the notice count for a game notice. While the notice is time-driven it polls once per
 * second and refreshes the view only when the count changes.
 */
using System.Collections;
using Vellatix.Coroutines;

namespace Vellatix.Dirt
{
	public class GUIItemViewGameNoticeInfo : GUIDBItemView
	{
		private GameNotice _notice;
		
		public GameNoticeInfo noticeInfo { get { return GetItem<GameNoticeInfo>(); } }
		
		public int noticesCount { get { return _notice.GetNoticesCount(); } }
		public bool hasNotices { get { return _notice.HasNotices(); } }
		
		protected override void OnUpdateItem()
		{
			_notice = AppModules.GetInstance<GameNotices>().GetGameNotice(noticeInfo);
			
			// Stopped before any restart so that rebinding does not leave a second polling loop
			// running on the old notice.
			this.StopCoroutine(C_Update);
			
			if (_notice.updateByTime)
				this.RestartCoroutine(C_Update);
		}
		
		private IEnumerator C_Update()
		{
			var oldCount = noticesCount;
			
			while (item != null)
			{
				yield return new UnityEngine.WaitForSeconds(1);
				
				var newCount = noticesCount;
				
				if (newCount != oldCount)
				{
					oldCount = newCount;
					OnBehaviourUpdated();
				}
			}
		}
	}
}
