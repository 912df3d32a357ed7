/*
 * Leaderboard controller exposing current data and a loading flag, with reload and clear
 * operations.
 */
namespace Vellatix.Dirt
{
    public interface IGameLeaderboardController
    {
        GameLeaderboardData leaderboardData { get; }
        bool loading { get; }

        void ReloadLeaderboard();
        void ClearLeaderboard();
    }
}
