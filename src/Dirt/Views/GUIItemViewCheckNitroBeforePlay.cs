/*
 * Forwards a playable item's play and discard actions to the AdsBeforeRideStaretd module.
 */
using Vellatix.Dirt.Ads;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Views
{
	public class GUIItemViewCheckNitroBeforePlay : GUIItemView
	{
		public IPlayableInfo info
		{
			get { return this.GetItem<IPlayableInfo>();}
		}

		public void BeforePlay()
		{
			AppModules.GetInstance<AdsBeforeRideStaretd>().BeforePlay(info);
		}

		public void Discard()
		{
			AppModules.GetInstance<AdsBeforeRideStaretd>().DiscardAds(info);
		}
	}
}
