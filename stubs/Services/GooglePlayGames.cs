// Stand-in for the Google Play Games sign-in service: sign-in succeeds, and what would be sent
// or shown (scores, achievements, the leaderboard and achievement screens) is printed.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Report("sign-in", "signed in");
                callback(true);
            }
        }

        readonly LocalUser user = new LocalUser();
        public static PlayGamesPlatform Instance { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }
        /// <summary>
        /// Nothing is sent and the callback gets true at once, so a report never fails here; the
        /// real platform calls back only after the Play Games service answers, and can pass false.
        /// </summary>
        public void ReportProgress(string id, double progress, Action<bool> callback) { Debug.Report("sign-in", "achievement " + id + " " + progress + "%"); callback(true); }
        public void ReportScore(long score, string board, Action<bool> callback) { Debug.Report("sign-in", "score " + score + " to " + board); callback(true); }
        public void ShowLeaderboardUI() { Debug.Report("sign-in", "leaderboard shown"); }
        public void ShowAchievementsUI() { Debug.Report("sign-in", "achievements shown"); }
        public void SignOut() { user.authenticated = false; Debug.Report("sign-in", "signed out"); }
    }
}
