/*
 * Claims a pending level-up through a server command and raises earnLevel with the new level if
 * the level counter has risen once the command completes. Nothing happens when the level resource
 * reports no pending level-up.
 */
namespace Vellatix.Dirt.Actions
{
    using Vellatix.Json;
    using Vellatix.Server;
    using System;
    using System.Collections;

    public class ActionClaimLevelUp : AppActionCoroutine
    {
        /// <summary>
        /// Counter read before and after the command; it is also sent as the command's "item"
        /// entry.
        /// </summary>
        public CounterLevelInfo levelInfo;
        public GameServerCommandInfo levelCommandInfo;

        public static event Action<int> earnLevel;

        protected override IEnumerator C_Action()
        {
            GameResourceLevel level = GameCountersUtils.GetCounter<GameResourceLevel>(this.levelInfo);
            if (level.hasLevelUp)
            {
                int oldValue = GameCountersUtils.GetCount(this.levelInfo);
                ServerCommand command = GameServer.instance.CreateCommand(this.levelCommandInfo);
                JsonValuesUtils.Set(command.data, "item", this.levelInfo);
                // The count is read again only after the command coroutine finishes; if it stays
                // equal, say 4 before and 4 after, earnLevel is not raised.
                yield return command.start();
                int currentValue = GameCountersUtils.GetCount(this.levelInfo);
                if (currentValue > oldValue)
                {
                    CommonUtils.SafeInvoke<int>(earnLevel, currentValue);
                }
            }
        }
    }
}
