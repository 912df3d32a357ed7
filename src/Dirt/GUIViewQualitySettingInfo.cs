/*
 * Maps the quality options, sorted by id, onto a stepped slider. Showing the view sets the
 * slider's step count and its position from the current quality, and each slider change writes the
 * matching quality back to the setting.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewQualitySettingInfo : GUIViewSettingInfo
	{
		[SerializeField]
		UIProgressBar _slider;

		QualityInfo[] _qualities;

		public QualityInfo currentQuality
		{
			get { return info.GetItem<QualityInfo>(); }
		}

		public string currentQualityTitle
		{
			get { return currentQuality.GetTitle(); }
		}

		protected override void OnShow()
		{
			_qualities = DB.GetItems<QualityInfo>().ToArraySorted(q => q.id);
			_slider.numberOfSteps = _qualities.Length;

			_slider.value = GetProgress(currentQuality);
		}

		public void G_SliderChanged()
		{
			info.item = GetQuality(_slider.value);
		}

		private float GetProgress(QualityInfo quality)
		{
			int index = _qualities.FirstIndexOf(quality);
			// With 4 qualities, the third one (index 2) maps to 2/3, and GetQuality rounds Lerp(0,
			// 3, 0.667) = 2 back to it.
			return Mathf.InverseLerp(0, _qualities.Length - 1, index);
		}

		private QualityInfo GetQuality(float progress)
		{
			int index = Mathf.RoundToInt(Mathf.Lerp(0, _qualities.Length - 1, progress));
			return _qualities[index];
		}
	}
}
