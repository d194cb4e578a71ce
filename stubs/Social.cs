// Stand-in for the sign-in and leaderboard service (GooglePlayGames, with the engine's Social API in
// UnityEngine and UnityEngine.SocialPlatforms). Sign-in answers at once; scores are kept per leaderboard
// for the run and the board is printed to standard output. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
        bool signedIn;

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        /// <summary>
        /// Sign-in here succeeds every time and at once, whereas the real service can fail or
        /// answer later.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn)
            {
                if (!boards.ContainsKey(board)) boards[board] = new List<long>();
                boards[board].Add(score);
            }
            callback(signedIn);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var b in boards)
                Console.WriteLine("[leaderboard] " + b.Key + ": " + string.Join(", ", b.Value.OrderByDescending(s => s)));
            if (boards.Count == 0) Console.WriteLine("[leaderboard] no scores");
        }
    }
}
