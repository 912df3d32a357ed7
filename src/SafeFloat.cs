namespace Vellatix
{
	/// <summary>
	/// Holds a float value that game code keeps in a field and changes in place.
	/// </summary>
	public class SafeFloat
	{
		public float value;

		public SafeFloat(float value)
		{
			this.value = value;
		}
	}
}
