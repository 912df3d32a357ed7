/*
 * When started, sets the active state of every registered SubScene whose name equals sceneName; if
 * no name matches, nothing changes.
 */
namespace Vellatix.Dirt.Actions
{
    using UnityEngine;

    public class AppActionChangeSubSceneActive : AppAction
    {
        public bool sceneActive = true;
        public string sceneName;

        protected override void OnStartAction()
        {
            // All scenes with a matching name are switched, not just the first.
            foreach (SubScene scene in LinqReplacement.Where<SubScene>(SubScene.scenes, s => s.name == this.sceneName))
            {
                scene.SetActive(this.sceneActive);
            }
        }
    }
}
