/*
 * Server middleware that reads a counter before and after each command and shows the popup when
 * the value has risen. _count keeps the last value read.
 */
using Vellatix.Server;

namespace Vellatix.Dirt
{
    public class MiddlewareCheckLevelUp : ServerMiddleware
    {
        public GUIPopupInfo popupInfo;
        public GameCounterInfo counterInfo;

        private int _count;

        protected override bool PreProcessImmediate(ServerCommand command)
        {
            _count = GameCountersUtils.GetCount(counterInfo);
            return true;
        }

        protected override bool PostProcessImmediate(ServerCommand command)
        {
            var count = GameCountersUtils.GetCount(counterInfo);

            if (_count < count)
                GUIPopups.instance.Show(popupInfo);

            _count = count;

            return true;
        }
    }
}
