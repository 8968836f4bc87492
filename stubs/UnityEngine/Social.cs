// Stand-in for Unity's Social API (sign-in and leaderboards): sign-in succeeds; boards live in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        internal static Dictionary<string, long> boards = new Dictionary<string, long>();

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = score;
            callback(true);
        }

        internal static IScore PlayerScore(string board) => boards.TryGetValue(board, out long value) ? new Score { value = value } : null;

        private class Score : IScore
        {
            public long value { get; set; }
        }
    }

    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}
