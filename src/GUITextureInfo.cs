/*
 * Unity asset that pairs an atlas asset reference with a texture name.
 */
using UnityEngine;

namespace Vellatix
{
	public class GUITextureInfo : ScriptableObject
	{
		[NotNullField]
		public GUITextureAtlasInfo atlas;

		[NotNullField,NotEmptyFiled]
		public string textureName;
	}
}
