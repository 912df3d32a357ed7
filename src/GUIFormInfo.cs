using System;

namespace Vellatix
{
	/// <summary>
	/// A form; its prefab holds the form component and the form's views.
	/// </summary>
	[DBPrefab(typeof(GUIFormBase))]
	public class GUIFormInfo : DBItem
	{
	}

	/// <summary>
	/// A full-screen form of GUIFrames; one shows at a time, the ones left wait in the back stack.
	/// </summary>
	[DBPrefab(typeof(GUIFrame))]
	public class GUIFrameInfo : GUIFormInfo
	{
		/// <summary>
		/// The frames module's beforeShow.
		/// </summary>
		public static event Action<GUIFrameInfo> beforeShow
		{
			add { GUIModule<GUIFrameInfo>.beforeShow += value; }
			remove { GUIModule<GUIFrameInfo>.beforeShow -= value; }
		}
	}

	/// <summary>
	/// A form of GUIPopups, shown over the frames.
	/// </summary>
	[DBPrefab(typeof(GUIPopup))]
	public class GUIPopupInfo : GUIFormInfo
	{
		public GUILayerInfo layer;
	}

	/// <summary>
	/// A group of popups (GUIGame.IsLayerShowed tells whether one of them is up).
	/// </summary>
	public class GUILayerInfo : DBItem
	{
	}
}
