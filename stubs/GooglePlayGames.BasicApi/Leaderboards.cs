// Stand-in for Google Play Games' leaderboard types.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Unlike the plugin, TopScores is absent here.
    /// </summary>
    public enum LeaderboardStart
    {
        PlayerCentered
    }

    public enum LeaderboardCollection
    {
        Public
    }

    public enum LeaderboardTimeSpan
    {
        AllTime
    }

    public class LeaderboardScoreData
    {
        public IScore PlayerScore;
    }
}
