/*
 * One enabled instance holds the list of highlighted tutorial elements. Each change to the list
 * raises the static elementsChanged and refreshes the view.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt.Views
{
	/// <summary>
	/// Holds the tutorial elements now highlighted; an element stops being highlighted when it is
	/// clicked or disabled.
	/// </summary>
	public class GUIViewTutorialActiveElement : GUIView
	{
		public static event Action elementsChanged;

		public static GUIViewTutorialActiveElement instance { get; private set; }

		readonly List<GUIViewTutorialElement> _currentElements = new List<GUIViewTutorialElement>();

		public List<GUIViewTutorialElement> currentElements
		{
			get { return _currentElements; }
		}

		public bool hasActiveElement
		{
			get { return _currentElements.Count > 0; }
		}

		void OnEnable()
		{
			instance = this;
		}

		void OnDisable()
		{
			// Clears instance only if it still points here, so another copy that was enabled later
			// stays registered.
			if (instance == this)
				instance = null;
		}

		public void SetActiveElement(GUIViewTutorialElement element)
		{
			SetActiveElements(new[] { element });
		}

		/// <summary>
		/// Replaces the whole list and always raises the change, even when the elements are the
		/// same.
		/// </summary>
		public void SetActiveElements(IEnumerable<GUIViewTutorialElement> elements)
		{
			_currentElements.Clear();
			_currentElements.AddRange(elements);
			OnElementsChanged();
		}

		public void RemoveElement(GUIViewTutorialElement element)
		{
			// Removing an element that is not in the list raises nothing.
			if (_currentElements.Remove(element))
				OnElementsChanged();
		}

		void OnElementsChanged()
		{
			elementsChanged.SafeInvoke();
			OnBehaviourUpdated();
		}
	}
}
