using UnityEngine;

namespace Vellatix
{
    /// <summary>Сущности, получающие данные</summary>
    public interface IDataReceiver
    {
        /// <summary>
        /// Priority orders receivers when a source updates them.
        /// </summary>
        int priority { get; }
        /// <summary>
        /// Disabled receivers are expected to be skipped during updates.
        /// </summary>
        bool receiverEnabled { get; }

        /// <summary>Общее обновление данных для получателя</summary>
        void UpdateReceiver();
    }
}
