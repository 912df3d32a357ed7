using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// The first frame of a scene's GUI: at Start the frames go back to it, or it becomes the
	/// only frame in the stack.
	/// </summary>
	public class GUIStartFrame : MonoBehaviour
	{
		public GUIFrameInfo frameInfo;

		void Start()
		{
			var frames = GUIFrames.instance;
			if (frames != null && frameInfo != null)
			{
				frames.Back(frameInfo, ShowOptions.ForceImmediate);
			}
		}
	}
}
