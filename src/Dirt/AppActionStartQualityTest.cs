/*
 * Starting this action runs the QualityTester module's test, passing force so a completed test can
 * run again.
 */
using Vellatix;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
public class AppActionStartQualityTest : AppAction
{
    public bool force;

    protected override void OnStartAction()
    {
        AppModules.GetInstance<QualityTester>().StartTest(this.force);
    }
}
}
