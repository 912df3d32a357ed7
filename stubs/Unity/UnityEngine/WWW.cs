// Stands in for the Unity engine (UnityEngine.WWW). No network: every request is done at once and failed.
namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "No network"; } }
		public Texture2D texture { get { return null; } }

		public override bool keepWaiting { get { return false; } }
	}
}
