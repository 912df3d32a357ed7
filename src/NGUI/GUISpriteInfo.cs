using UnityEngine;

namespace Vellatix.NGUI
{
	/// <summary>
	/// One sprite of an atlas, as a DB item's sprite resource.
	/// </summary>
	public class GUISpriteInfo : ScriptableObject
	{
		public GUITextureAtlasInfo atlas;
		public string spriteName;
	}

	public static class GUISpriteInfoUtils
	{
		/// <summary>
		/// The item's sprite resource (key "Sprite", as [DBSprite] marks it), or null.
		/// </summary>
		public static GUISpriteInfo LoadSprite(DBItem item, string key = "Sprite")
		{
			return item != null ? DBUtils.Load<GUISpriteInfo>(item, key) : null;
		}
	}
}
