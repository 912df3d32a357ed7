/*
 * Drives several GUI effects from one progress value, passing it through a separate curve for
 * each.
 */
using UnityEngine;

namespace Vellatix.Effects
{
    public class GUIEffectMix : GUIEffect
    {
        [System.Serializable]
        public class EffectData
        {
            public AnimationCurve curve;
            public GUIEffect effect;
        }

        public EffectData[] effects;

        protected override void SetProgress(float percent)
        {
            for (int i = 0; i < effects.Length; i++)
            {
                EffectData data = effects[i];
                // Each child receives its own curve's value at the shared percent, so a curve
                // falling from 1 to 0 runs that effect backwards.
                data.effect.SetProgress(true, data.curve.Evaluate(percent));
            }
        }
    }
}
