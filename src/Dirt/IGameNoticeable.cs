/*
 * Objects exposing notice information through a single noticeInfo property.
 */
namespace Vellatix.Dirt
{
    /// <summary>Объекты с оповещением</summary>
    public interface IGameNoticeable
    {
        GameNoticeInfo noticeInfo { get; }
    }
}
