/*
 * Scene lifecycle stages in declared order: pre-loading, loading, post-loading, ready.
 */
namespace Vellatix
{
    public enum SceneState
    {
        PreLoading,
        Loading,
        PostLoading,
        Ready,
    }
}
