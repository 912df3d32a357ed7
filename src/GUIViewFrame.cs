namespace Vellatix
{
	/// <summary>
	/// A view in a frame, told when the frame is left by going back and when it comes back from
	/// the stack.
	/// </summary>
	public abstract class GUIViewFrame : GUIView
	{
		/// <summary>
		/// Before the view is hidden because its frame is left by going back.
		/// </summary>
		public virtual void OnBack()
		{
		}

		/// <summary>
		/// Before the view is shown again because a frame above its own was closed.
		/// </summary>
		public virtual void OnRestore()
		{
		}
	}
}
