using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// One start-up step of the platform (downloads, permissions), run in turn by AppEnterPoint.
	/// </summary>
	public abstract class PlatformEnterPoint : MonoBehaviour
	{
		public bool started { get; private set; }

		public abstract bool done { get; }

		public void Init()
		{
			started = true;
			OnInit();
		}

		protected abstract void OnInit();
	}
}
