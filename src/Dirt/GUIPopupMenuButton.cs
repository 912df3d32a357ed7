/*
 * Switches a popups menu to this button's popup and toggles its active root to match whichever
 * popup is current. The parent menu is cached in Awake, and popup updates are followed only while
 * enabled.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIPopupMenuButton : MonoBehaviour
	{
		public GUIPopupInfo info;
		
		[SerializeField]
		GameObject _activeRoot;
		
		GUIViewPopupsMenu _menu;
		
		void Awake()
		{
			_menu = GetComponentInParent<GUIViewPopupsMenu>();
		}
		
		public void G_Show()
		{
			// Pressing the button for the popup already shown does nothing. Otherwise the current
			// popup is hidden before the new one opens.
			if(_menu.currentPopup != info)
			{
				_menu.HidePopup();
				_menu.ShowPopup(info);
			}
		}
		
		void OnEnable()
		{
			_menu.popupUpdated += OnPopupUpdated;
		}
		
		void OnDisable()
		{
			_menu.popupUpdated -= OnPopupUpdated;
		}
		
		void OnPopupUpdated ()
		{
			// The active root is on only while this button's popup is the current one.
			_activeRoot.ChangeActive(_menu.currentPopup == info);
		}
	}
}
