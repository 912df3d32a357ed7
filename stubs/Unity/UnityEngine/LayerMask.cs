// Stands in for the Unity engine (UnityEngine.LayerMask).
namespace UnityEngine
{
	/// <summary>
	/// An int layer bitmask that converts both ways; unlike Unity, it has no GetMask, NameToLayer
	/// or LayerToName.
	/// </summary>
	public struct LayerMask
	{
		[SerializeField] int _mask;

		public int value { get { return _mask; } set { _mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask._mask; }
		public static implicit operator LayerMask(int mask) { return new LayerMask { _mask = mask }; }
	}
}
