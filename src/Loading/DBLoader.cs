using UnityEngine;

namespace Vellatix.Loading
{
	/// <summary>
	/// Starts loads of Resources assets by path, blocking (immediate) or async.
	/// </summary>
	public class DBLoader
	{
		public static readonly DBLoader instance = new DBLoader();

		public AssetLoadRequest<T> LoadRequest<T>(string path, bool immediate) where T : Object
		{
			return new ResourceLoadRequest<T>(path, immediate);
		}
	}
}
