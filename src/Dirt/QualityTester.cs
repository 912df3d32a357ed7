/*
 * Measures the average frame rate over testTime seconds and turns shadows off if that average
 * falls below minFps. A test starts only while shadows are on. Once a test finishes it sets
 * testSettings, so later calls skip the test unless forced.
 */
using System.Collections;
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;
using UnityEngine.Scripting;

namespace Vellatix.Dirt
{
public class QualityTester : MonoBehaviour
{
    public SettingInfo testSettings;

    public SettingInfo shadowsSettings;

    public float testTime = 5f;

    public float minFps = 40f;

    public void StartTest(bool force)
    {
        bool shadows = this.shadowsSettings.boolean;
        if (shadows)
        {
            if (!this.testSettings.boolean || force)
            {
                Debug.Log("Start quality test");
                this.RestartCoroutine(this.C_StartTest);
            }
        }
    }

    private IEnumerator C_StartTest()
    {
        float avgFps = 0f;
        int frames = 0;
        float endTime = Time.time + this.testTime;
        while (Time.time < endTime)
        {
            float deltaTime = Time.deltaTime;
            // Frames with zero length, such as those while time is paused, are skipped to avoid
            // dividing by zero.
            if (deltaTime > 0f)
            {
                ++frames;

                float fps = 1f / deltaTime;
                // This keeps a running mean of per-frame fps. For frames at 30 and then 60 fps,
                // the mean is 30, then 30 + (60 - 30) / 2 = 45.
                avgFps += (fps - avgFps) / frames;
            }

            yield return null;
        }

        Debug.Log("Tester avg fps: " + avgFps);

        this.shadowsSettings.boolean = avgFps >= this.minFps;
        this.testSettings.boolean = true;
    }
}
}
