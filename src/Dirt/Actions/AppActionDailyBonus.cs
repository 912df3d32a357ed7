/*
 * Action that can start only while some daily bonus is unlocked and off cooldown; it links to
 * targetAction.
 */
using System.Linq;

namespace Vellatix.Dirt.Actions
{
	public class AppActionDailyBonus : AppActionLinkBase
	{
		public AppAction targetAction;

		public override bool canStart
		{
			get { return AppModules.GetInstance<DailyBonus>().entries.Any(e => !e.hasCooldown && e.info.IsUnlocked()); }
		}
		
		public override AppAction GetLink ()
		{
			return targetAction;
		}
	}
}
