// Stands in for the Unity engine (UnityEngine.SocialPlatforms.IAchievement).
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}
}
