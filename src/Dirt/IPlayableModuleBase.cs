/*
 * Module contract behind a playable info: it supplies room info, start and finish server commands,
 * a custom reward slot command and start popup, and operations on an info to play, open links,
 * show menus or exit; ExitFromRide returns a Coroutine that callers can yield on.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public interface IPlayableModuleBase
    {
        RideRoomInfo roomInfo { get; }
        GameServerCommandInfo startRideCommand { get; }
        GameServerCommandInfo finishRideCommand { get; }
        GameServerCommandInfo customClaimRewardSlotCommand { get; }
        GUIPopupInfo customStartLevelPopup { get; }

        IPlayableBaseEntry GetItemEntry(IPlayableInfo info);
        void Play(IPlayableInfo info);
        void OpenLink(IPlayableInfo info);
        void ShowPlayMenu(IPlayableInfo info);
        Coroutine ExitFromRide(IPlayableInfo info);
    }
}
