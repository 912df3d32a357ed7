/*
 * Uniquely named playable whose behaviour is reached through the module returned by GetModule.
 */
namespace Vellatix.Dirt
{
    /// <summary>Модель игрового события</summary>
    public interface IPlayableInfo : IUnique
    {
        IPlayableModuleBase GetModule();
    }
}
