namespace Vellatix
{
	/// <summary>
	/// Holds an int value that game code keeps in a field and changes in place.
	/// </summary>
	public class SafeInt32
	{
		public int value;
	}
}
