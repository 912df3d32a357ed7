/*
 * Reports whether the tutorial overlay currently shows elements, optionally filtered by keys, and
 * refreshes when those elements change.
 */
namespace Vellatix.Dirt.Views
{
	using System.Linq;
	using Vellatix.Tutorials;

	public class GUIViewTutorialState : GUIView
	{
		public string[] keys;

		public bool hasElements
		{
			get
			{
				GUIViewTutorialActiveElement instance = GUIViewTutorialActiveElement.instance;
				// Without an active tutorial instance there is nothing to show.
				if(instance == null) return false;

				// Null or empty keys mean any active element counts.
				if(this.keys == null || !this.keys.Any())
				{
					return instance.hasActiveElement;
				}

				// True if any listed key matches any current element's key, e.g. keys {"a","b"}
				// with one element keyed "b" gives true.
				return this.keys.Any(key => instance.currentElements.Any(i => i.key == key));
			}
		}

		#region Unity methods

		private void OnEnable()
		{
			GUIViewTutorialActiveElement.elementsChanged += this.OnBehaviourUpdated;
		}

		private void OnDisable()
		{
			GUIViewTutorialActiveElement.elementsChanged -= this.OnBehaviourUpdated;
		}

		#endregion
	}
}
