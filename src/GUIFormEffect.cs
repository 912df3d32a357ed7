namespace Vellatix
{
	/// <summary>
	/// Marks an effect its form plays forward when shown and back when hidden (the one set, else
	/// the one on this object).
	/// </summary>
	public class GUIFormEffect : GUIEffectManager
	{
	}
}
