// Stands in for NGUI 3.x (UIProgressBar, also the base of sliders): a value from 0 to 1, snapped to
// numberOfSteps when that is above 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public int numberOfSteps;

	[SerializeField] private float _value = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1)
			{
				return Mathf.Round(_value * (numberOfSteps - 1)) / (numberOfSteps - 1);
			}
			return _value;
		}
		set { _value = Mathf.Clamp01(value); }
	}
}
