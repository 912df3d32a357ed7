/*
 * Declares a quest's type, start and finish times, step progress and reward case.
 */
namespace Vellatix.Dirt
{
    using System;

    public interface IQuestData
    {
        QuestTypeInfo questType { get; }
        DateTime startedAt { get; }
        DateTime finishedAt { get; }
        int totalSteps { get; }
        int currentSteps { get; }
        GameCaseInfo reward { get; }
    }
}
