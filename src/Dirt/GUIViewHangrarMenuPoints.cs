/*
 * Exposes the hangar main menu points and whether any of their menu elements is unlocked.
 */
namespace Vellatix.Dirt
{
	public class GUIViewHangrarMenuPoints : GUIView
	{
		public HangarMenuPoint[] points { get { return HangarMenu.instance.mainMenuPoints; } }
		
		public bool hasUnlockedPoints { get { return points.Any(p => LocakableUtils.IsUnlocked(p.menuElementInfo)); } }
	}
}
