namespace Vellatix
{
	/// <summary>
	/// A scene the app loads through Scenes; sceneName is the engine's scene, the item's name when
	/// empty.
	/// </summary>
	public abstract class SceneInfo : DBItem
	{
		public string sceneName;

		internal string GetSceneName()
		{
			return string.IsNullOrEmpty(sceneName) ? name : sceneName;
		}
	}
}
