namespace Vellatix
{
	/// <summary>
	/// A texture atlas that GUITextureInfo and GUISpriteInfo pick images from.
	/// </summary>
	public class GUITextureAtlasInfo : DBItem
	{
	}
}
