/*
 * Extends the score and base entries with replay and first completion flags, attempt use, current
 * and maximum attempts, time to the next attempt, and the rewards source.
 */
namespace Vellatix.Dirt
{
    public interface IPlayableEntry : IPlayableScoreEntry, IPlayableBaseEntry
    {
        bool canReplay { get; }
        bool completedOnce { get; }
        bool useAttempts { get; }
        bool restorableAttempts { get; }
        int currentAttempts { get; }
        int maxAttempts { get; }
        float secondsToNextAttempt { get; }

        IRewardableSource rewardsSource { get; }
    }
}
