/*
 * Holds the global milestone state of one regular event: the milestone list, the reported player
 * count and the milestone that count has reached. SetData fills all of it in one call and sets
 * hasData, so the other properties are only meaningful once it has run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vellatix.Dirt
{
    public class RegularEventGlobalRewardState
    {
        public readonly RegularEventItem regularEvent;
        private readonly List<RegularEventGlobalMilestone> _globalMilestones = new List<RegularEventGlobalMilestone>();
        private bool _hasData;
        private RegularEventGlobalMilestone _currentMilestone;
        private int _playerCount;

        public RegularEventGlobalRewardState(RegularEventItem regularEvent)
        {
            this.regularEvent = regularEvent;
        }

        public bool hasData
        {
            get { return _hasData; }
        }

        public ReadOnlyCollection<RegularEventGlobalMilestone> milestones
        {
            get { return _globalMilestones.AsReadOnly(); }
        }

        public int playerCount
        {
            get { return _playerCount; }
        }

        public RegularEventGlobalMilestone currentMilestone
        {
            get { return _currentMilestone; }
        }

        public void SetData(IEnumerable<RegularEventGlobalMilestone> rewards, int playerCount)
        {
            _hasData = true;
            _globalMilestones.SetItems(rewards);
            _playerCount = playerCount;
            // Takes the last milestone whose playerCount threshold is met, falling back to the
            // first when none is met, so currentMilestone is null only when the list is empty.
            _currentMilestone = _globalMilestones.LastOrDefault(r => r.playerCount <= _playerCount) ??
                                _globalMilestones.FirstOrDefault();
            // After loading, each milestone gets its position in the list and a back-reference to
            // the owning event.
            for (int i = 0; i < milestones.Count; i++)
            {
                var milestone = milestones[i];
                milestone.index = i;
                milestone.regularEvent = regularEvent;
            }
        }
    }
}
