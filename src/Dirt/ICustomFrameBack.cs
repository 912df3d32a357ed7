using UnityEngine;

namespace Vellatix.Dirt
{
    /// <summary>Модуль/форма с определённоее собственной логикой кнопки "Назад"</summary>
    public interface ICustomFrameBack
    {
        /// <summary>
        /// Returns true when the form handled the back action itself.
        /// </summary>
        bool CustomBack();
    }
}
