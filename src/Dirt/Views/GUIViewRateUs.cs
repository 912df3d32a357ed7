/*
 * Forwards the rate prompt's asked and completed marks to the RateUs module from the app's module
 * registry.
 */
using static Vellatix.DB;
using MelonyUtils = Vellatix.Dirt.LinqReplacement;

namespace Vellatix.Dirt.Views
{
	public class GUIViewRateUs : GUIView
	{
		public RateUs rateUs
		{
			get { return AppModules.GetInstance<RateUs>(); }
		}

		public void MarkAsAked()
		{
			rateUs.MarkAsAked();
		}

		public void MarkAsCompleted()
		{
			rateUs.MarkAsCompleted();
		}
	}
}
