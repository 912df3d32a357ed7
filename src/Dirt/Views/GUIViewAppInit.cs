using UnityEngine;

using Vellatix.Dirt;

namespace Vellatix.Dirt.Views
{
	/// <summary>
	/// Представление отображающее состояние инициализации самой игры.
	/// </summary>
	public class GUIViewAppInit : GUIView
	{
		/// <summary>
		/// Прогресс инициализации (0-1)
		/// </summary>
		public float initProgress {
			get { return AppEnterPoint.initProgress; }
		}

		/// <summary>
		/// Прогресс инициализации в процентах (0-100)
		/// </summary>
		public int initPercent {
			// Example: progress 0.456 gives 46.
			get { return Mathf.RoundToInt (initProgress * 100.0f); }
		}
	}
}
