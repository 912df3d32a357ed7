/*
 * Counts an item notice's notices for the bound database item. When the notice is time-driven it
 * polls once per second and refreshes only when the count changes.
 */
using System.Collections;
using Vellatix.Coroutines;

namespace Vellatix.Dirt
{
	public class GUIItemViewTargetNotice : GUIDBItemView
	{
		private ItemNotice _notice;
		
		/// <summary>
		/// Set on the component rather than taken from the bound item; OnUpdateItem resolves it to
		/// the live notice.
		/// </summary>
		public ItemNoticeInfo noticeInfo;
		
		public int noticesCount { get { return _notice.GetNoticesCount(dbItem); } }
		public bool hasNotices { get { return _notice.HasNotices(dbItem); } }
		
		protected override void OnUpdateItem()
		{
			_notice = AppModules.GetInstance<GameNotices>().GetItemNotice(noticeInfo);
			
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
