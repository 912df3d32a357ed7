namespace Vellatix
{
	/// <summary>
	/// Holds the value a coroutine produces, for the caller that waited for it.
	/// </summary>
	public class CoroutineResult<T>
	{
		public T resultValue;
	}
}
