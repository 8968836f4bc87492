// Stand-in for Google Play Games: leaderboards read the in-memory boards that Social.ReportScore writes.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate() => Instance;

        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            callback(new LeaderboardScoreData { PlayerScore = UnityEngine.Social.PlayerScore(leaderboardId) });
        }
    }
}
