using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Marks an effect its form plays forward when shown and back when hidden (the one set, else
	/// the one on this object).
	/// </summary>
	public class GUIFormEffect : MonoBehaviour
	{
		[SerializeField]
		GUIEffect _effect;

		public GUIEffect effect
		{
			get
			{
				if (_effect == null)
				{
					_effect = GetComponent<GUIEffect>();
				}
				return _effect;
			}
		}
	}
}
