/*
 * Finds the hangar item point whose item matches the bound item; hangarPoint is null when none
 * matches.
 */
using Vellatix.Dirt.Hangars;

namespace Vellatix.Dirt
{
	public class GUIItemViewHangarItemPoint : GUIItemView
	{
		private HangarItemPoint _point;
		
		public HangarItemPoint hangarPoint { get { return _point; } }
		
		protected override void OnUpdateItem()
		{
			_point = HangarMenu.instance.points.SelectOfType<HangarItemPoint>().FirstOrDefault(p => p.item == item);
		}
	}
}
