/*
 * When the action starts, switches the music to a clip picked at random from the configured list.
 */
namespace Vellatix.Dirt
{
    using UnityEngine;

    public class AppActionChangeMusic : AppAction
    {
        [SerializeField]
        private AudioClip[] _music;

        protected override void OnStartAction()
        {
            Music.ChangeMusic(ArrayUtils.RandomItem<AudioClip>(this._music));
        }
    }
}
