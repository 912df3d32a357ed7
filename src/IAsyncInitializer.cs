using UnityEngine;

namespace Vellatix
{
    public interface IAsyncInitializer
    {
        /// <summary>
        /// Progress reported while initialization runs, read by loading displays.
        /// </summary>
        float initProgress { get; }

        /// <summary>Пуск инициализации с чего-либо</summary>
        /// <param name="immediate">При запуске сразу выполнить без ожидания в корутину</param>
        void Initialize(bool immediate);
    }
}
