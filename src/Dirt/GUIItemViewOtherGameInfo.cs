/*
 * Opens the bound other game's link through the platform URL handler.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewOtherGameInfo : GUIDBItemView
	{
		public OtherGameInfo info { get { return GetItem<OtherGameInfo>(); } }
		
		public void OpenLink()
		{
			UnityEngine.Application.OpenURL(info.link);
		}
	}
}
