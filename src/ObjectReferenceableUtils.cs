namespace Vellatix
{
	/// <summary>
	/// Typed access to the object an IObjectReferenceable refers to.
	/// </summary>
	public static class ObjectReferenceableUtils
	{
		public static T GetTarget<T>(this IObjectReferenceable reference) where T : UnityEngine.Object
		{
			return reference != null ? reference.target as T : null;
		}
	}
}
