/*
 * Exposes the profile's current rank and its sprite. hasRank is false when the profile has no rank
 * info.
 */
namespace Vellatix.Dirt
{
	public class GUIViewProfileRating : GUIView
	{
		public PlayerRankInfo currentRank
		{
			get { return Profile.instance.currentRankInfo; }
		}

		public bool hasRank
		{
			get { return currentRank != null; }
		}

		public NGUI.GUISpriteInfo currentRankSprite
		{
			get
			{
				return NGUI.GUISpriteInfoUtils.LoadSprite(currentRank);
			}
		}
	}
}
