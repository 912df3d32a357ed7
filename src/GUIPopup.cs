namespace Vellatix
{
	public class GUIPopup : GUIForm<GUIPopupInfo>
	{
	}

	/// <summary>
	/// Popup states as GUIPopups.GetState reports them.
	/// </summary>
	public static class PopupState
	{
		public const GUIModuleState Hidden = GUIModuleState.None;
	}
}
