/*
 * Progress of a tower level or challenge, and the kinds of challenge LevelManager counts.
 */

namespace MiniGames.Tower
{
    public enum Status
    {
        Inactive,
        Active,
        Completed,
    }

    public enum ChallengeType
    {
        TotalScore,
        TotalPerfectScore,
        ScoreThreeTimes,
        SessionScore,
        SessionPerfectScore,
    }
}
