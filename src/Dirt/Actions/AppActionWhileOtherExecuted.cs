/*
 * Waits while a linked action, looked up lazily by its info, is executing.
 */
using Vellatix.Composition;

namespace Vellatix.Dirt.Actions
{
	public class AppActionWhileOtherExecuted : AppActionWhile
	{
		public AppActionInfo linkInfo;
		AppActionRoot _link;
		
		protected override bool wait
		{
			get
			{
				if (!ObjectUtils.IsAssigned(_link))
					_link = AppModules.GetInstance<AppActions>().GetAction(linkInfo);
				// A link that fails the alive check counts as not executing, which ends the wait.
				return ObjectUtils.IsAlive(_link) && _link.executed;
			}
		}
	}
}
