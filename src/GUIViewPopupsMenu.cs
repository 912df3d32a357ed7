using System;

namespace Vellatix
{
	/// <summary>
	/// Tabs of popups: keeps one of them shown while the view is shown.
	/// </summary>
	public class GUIViewPopupsMenu : GUIView
	{
		GUIPopupInfo _currentPopup;

		/// <summary>
		/// A tab's popup closed by its own button or back is no longer the current one.
		/// </summary>
		public GUIPopupInfo currentPopup
		{
			get { return _currentPopup != null && GUIPopups.instance.IsShowed(_currentPopup) ? _currentPopup : null; }
			private set { _currentPopup = value; }
		}

		public event Action popupUpdated;

		public void ShowPopup(GUIPopupInfo info)
		{
			currentPopup = info;
			if (info != null)
			{
				GUIPopups.instance.Show(info, ShowOptions.Force);
			}
			OnPopupUpdated();
		}

		public void HidePopup()
		{
			if (currentPopup != null)
			{
				GUIPopups.instance.Hide(currentPopup);
				currentPopup = null;
				OnPopupUpdated();
			}
		}

		protected override void OnShow()
		{
			GUIPopups.afterHide += OnPopupHided;
		}

		protected override void OnHide()
		{
			GUIPopups.afterHide -= OnPopupHided;
			HidePopup();
		}

		// The current tab's popup closed by its own button or back: the tabs hear it.
		void OnPopupHided(GUIPopupInfo info)
		{
			if (info == _currentPopup)
			{
				OnPopupUpdated();
			}
		}

		void OnPopupUpdated()
		{
			var handler = popupUpdated;
			if (handler != null)
			{
				handler();
			}
			OnBehaviourUpdated();
		}
	}
}
