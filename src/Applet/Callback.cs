namespace Vellatix.Applet
{
	/// <summary>
	/// A callback without arguments.
	/// </summary>
	public delegate void Callback();
}
