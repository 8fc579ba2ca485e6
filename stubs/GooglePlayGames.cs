//stand-in for the Google Play Games plug-in (sign-in, achievements, leaderboards): signs in at once,
//records what is reported and prints it; no server is asked
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        Dictionary<string, double> achievements = new Dictionary<string, double>();
        Dictionary<string, long> scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("Play Games: signed in");
            callback(true);
        }

        /// <summary>
        /// Every report succeeds here and the callback always gets true, whereas the plug-in sends
        /// it to the service and passes false when the request fails.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            Console.WriteLine($"Play Games: achievement {achievementID} {progress}%");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Console.WriteLine($"Play Games: score {score} on {board}");
            callback(true);
        }

        public void ShowAchievementsUI() => Console.WriteLine("Play Games achievements: " + string.Join(", ", achievements.Select(a => $"{a.Key} {a.Value}%")));

        public void ShowLeaderboardUI() => Console.WriteLine("Play Games leaderboards: " + string.Join(", ", scores.Select(s => $"{s.Key} {s.Value}")));
    }
}
