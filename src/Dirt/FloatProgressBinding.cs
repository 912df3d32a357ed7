using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Привязка значения с плавающей точкой к прогресс-кривой.
	/// </summary>
	[AddComponentMenu ("Data binding receivers/Float progress curve")]
	public class FloatProgressBinding : MonoBehaviour
	{
		/// <summary>
		/// Исходное значение
		/// </summary>
		[PropertyDelegateSettings (null, typeof(float))]
		public PropertyDelegate sourceValueProperty;

		/// <summary>
		/// Целевое значение
		/// </summary>
		public PropertyDelegate targetValueProperty;

		/// <summary>
		/// Множитель исходного значения, перед применением прогрессии.
		/// </summary>
		public float sourceValueRatio = 1;

		/// <summary>
		/// Кривая оценивающая прогрес на основе исходного значения (от 0 до 1). Для получения полного диапозона
		/// значений необходимо устанавливать верхнюю и нижнюю границу прогрессии.
		/// </summary>
		public AnimationCurve progress = AnimationCurve.Linear (0, 0, 1, 1);

		/// <summary>
		/// Минимальное значение целевого параметра.
		/// </summary>
		public float minTargetValue;
		
		/// <summary>
		/// Максимальное значение целевого параметра.
		/// </summary>
		public float maxTargetValue = 100;

		/// <summary>
		/// Округлять целевое значение для <see cref="targetValueProperty"/>.
		/// </summary>
		public bool rountToInt;

		private float _currentProgress;
		private float _targetValue;

		private void Awake ()
		{
			// Source must be readable as float; with rountToInt the target is written as int.
			sourceValueProperty.Initialize<float> ();
			if (rountToInt) {
				targetValueProperty.Initialize<int> ();
			} else {
				targetValueProperty.Initialize<float> ();
			}

			// Disables Update when the target cannot be written or the source cannot be read, and
			// keeps it disabled if it was off already.
			enabled = enabled && targetValueProperty.canWrite && sourceValueProperty.canRead;
		}

		private void Update ()
		{
			// The curve expects a value from 0 to 1, so sourceValueRatio scales the source into
			// that range.
			_currentProgress = sourceValueProperty.Get<float> () * sourceValueRatio;
			// Example: source 50, ratio 0.01, linear curve, range 0..100 gives 50. The curve
			// output is not clamped, so values outside 0..1 can extrapolate.
			_targetValue = Mathf.Lerp (minTargetValue, maxTargetValue, progress.Evaluate (_currentProgress));

			if (rountToInt) {
				targetValueProperty.Set (Mathf.RoundToInt (_targetValue));
			} else {
				targetValueProperty.Set (_targetValue);
			}
		}
	}
}
