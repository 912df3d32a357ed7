using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// A colour asset that DB items keep under a key.
	/// </summary>
	public class ColorInfo : ScriptableObject
	{
		public Color color = Color.white;
	}
}
