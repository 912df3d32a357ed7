using System;

namespace Vellatix
{
	/// <summary>
	/// Tabs of popups: keeps one of them shown while the view is shown.
	/// </summary>
	public class GUIViewPopupsMenu : GUIView
	{
		public GUIPopupInfo currentPopup { get; private set; }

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

		protected override void OnHide()
		{
			HidePopup();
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
