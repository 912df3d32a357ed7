using System.Collections.Generic;

namespace Vellatix.Dirt.Views
{
	/// <summary>
	/// Marks a GUI element that tutorial steps find by key, to highlight or click it.
	/// </summary>
	public class GUIViewTutorialElement : GUIView
	{
		static readonly List<GUIViewTutorialElement> _elements = new List<GUIViewTutorialElement>();

		public string key;

		/// <summary>
		/// The enabled elements with the key, in the order they were enabled.
		/// </summary>
		public static IEnumerable<GUIViewTutorialElement> FindElements(string key)
		{
			foreach (var element in _elements.ToArray())
			{
				if (element.key == key)
					yield return element;
			}
		}

		void OnEnable()
		{
			_elements.Add(this);
		}

		void OnDisable()
		{
			_elements.Remove(this);
			var active = GUIViewTutorialActiveElement.instance;
			if (active != null)
				active.RemoveElement(this);
		}

		/// <summary>
		/// NGUI's click on the element ends its highlight.
		/// </summary>
		void OnClick()
		{
			var active = GUIViewTutorialActiveElement.instance;
			if (active != null)
				active.RemoveElement(this);
		}
	}
}
