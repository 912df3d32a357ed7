/*
 * Reports whether the bound enableable item is enabled, reading it on every access.
 */
namespace Vellatix.Dirt
{
	public class GUIItemViewEnableable : GUIItemView
	{
		public IEnableable enableable
		{
			get
			{
				return GetItem<IEnableable>();
			}
		}

		public bool itemEnabled
		{
			get
			{
				return enableable.enabled;
			}
		}
	}
}
