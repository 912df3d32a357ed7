using System.Collections;

namespace Vellatix
{
    /// <summary>
    /// Компоненты, которые инициализируются в определённой очередности при запуске сцены.
    /// </summary>
    public interface ISceneInitializable
    {
        /// <summary>
        /// Coroutine run in priority order while the scene starts.
        /// </summary>
        IEnumerator C_Initialization();

        int priority { get; }
    }
}
