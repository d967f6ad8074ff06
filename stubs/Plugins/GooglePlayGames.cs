// Stands in for the Google Play Games plugin (PlayGamesPlatform, the ISocialPlatform behind Social.Active). There is no
// Google account or server: the local player signs in when asked, and the scores and achievement progress reported
// are kept in memory, so a leaderboard loads what was posted, ranked best first. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// An achievement as the player's record holds it.
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// Only the completion percentage is kept here; the plugin's Achievement also carries the
        /// id, name, description, unlocked state and step counts.
        /// </summary>
        public double PercentCompleted;
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private static int instanceRun;

        private readonly PlayGamesLocalUser _localUser;
        private readonly Dictionary<string, List<PlayGamesScore>> _scores = new Dictionary<string, List<PlayGamesScore>>();
        private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();
        private string _defaultLeaderboardForUI;

        private PlayGamesPlatform()
        {
            _localUser = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                // An engine reset stands for a fresh install in tests: signed out, nothing posted.
                if (instance == null || instanceRun != EngineLoop.ResetCount)
                {
                    instance = new PlayGamesPlatform();
                    instanceRun = EngineLoop.ResetCount;
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId)
        {
            _defaultLeaderboardForUI = leaderboardId;
        }

        public void SignOut()
        {
            _localUser.SignOut();
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!_localUser.authenticated || string.IsNullOrEmpty(board))
            {
                Answer(callback, false);
                return;
            }
            List<PlayGamesScore> scores;
            if (!_scores.TryGetValue(board, out scores))
            {
                scores = new List<PlayGamesScore>();
                _scores[board] = scores;
            }
            // A leaderboard keeps each player's best score.
            PlayGamesScore best = scores.FirstOrDefault(s => s.userID == _localUser.id);
            if (best == null)
            {
                scores.Add(new PlayGamesScore(board, _localUser.id, score, DateTime.Now));
            }
            else if (score > best.value)
            {
                best.value = score;
                best.date = DateTime.Now;
            }
            Answer(callback, true);
        }

        /// <summary>
        /// Progress is a percentage; 100 unlocks the achievement. Progress never goes back.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!_localUser.authenticated || string.IsNullOrEmpty(achievementID))
            {
                Answer(callback, false);
                return;
            }
            Achievement achievement;
            if (!_achievements.TryGetValue(achievementID, out achievement))
            {
                achievement = new Achievement();
                _achievements[achievementID] = achievement;
            }
            if (progress > achievement.PercentCompleted)
            {
                achievement.PercentCompleted = Math.Min(100.0, progress);
            }
            Answer(callback, true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            // Each loaded achievement is an empty PlayGamesAchievement, one per reported id, with
            // neither the id nor the recorded progress in it; the plugin's LoadAchievements fills
            // each one from the player's record.
            IAchievement[] achievements = _localUser.authenticated
                ? _achievements.Values.Select(a => (IAchievement)new PlayGamesAchievement()).ToArray()
                : new IAchievement[0];
            if (callback != null) callback(achievements);
        }

        /// <summary>
        /// Without a games console listing, the achievements known are those the player has reported.
        /// </summary>
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            IAchievementDescription[] descriptions = _localUser.authenticated
                ? _achievements.Values.Select(a => (IAchievementDescription)new PlayGamesAchievement()).ToArray()
                : new IAchievementDescription[0];
            if (callback != null) callback(descriptions);
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new PlayGamesLeaderboard(this);
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            PlayGamesLeaderboard leaderboard = (PlayGamesLeaderboard)board;
            if (!_localUser.authenticated || string.IsNullOrEmpty(leaderboard.id))
            {
                Answer(callback, false);
                return;
            }
            List<PlayGamesScore> posted;
            if (!_scores.TryGetValue(leaderboard.id, out posted))
            {
                posted = new List<PlayGamesScore>();
            }
            PlayGamesScore[] ranked = posted.OrderByDescending(s => s.value).ThenBy(s => s.date)
                .Select((s, index) => new PlayGamesScore(s.leaderboardID, s.userID, s.value, s.date) { rank = index + 1 })
                .ToArray();
            leaderboard.SetScores(ranked, ranked.FirstOrDefault(s => s.userID == _localUser.id));
            Answer(callback, true);
        }

        public void ShowAchievementsUI()
        {
            if (!_localUser.authenticated)
            {
                Debug.LogError("[PlayGamesPlatform] ShowAchievementsUI can only be called after authentication.");
                return;
            }
            // Only logs; the plugin opens the Play Games achievements screen over the game.
            Debug.Log("[PlayGamesPlatform] Showing the achievements UI (" + _achievements.Count + " achievements).");
        }

        public void ShowLeaderboardUI()
        {
            if (!_localUser.authenticated)
            {
                Debug.LogError("[PlayGamesPlatform] ShowLeaderboardUI can only be called after authentication.");
                return;
            }
            // Only logs which board would be shown; the plugin opens the leaderboard screen.
            Debug.Log("[PlayGamesPlatform] Showing the leaderboard UI: " + (_defaultLeaderboardForUI ?? "all leaderboards") + ".");
        }

        private static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null)
            {
                callback(success);
            }
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly PlayGamesPlatform _platform;
        private bool _authenticated;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            _platform = platform;
        }

        public bool authenticated
        {
            get { return _authenticated; }
        }

        public string id
        {
            // Every player gets the same fixed id here; the plugin gives the signed-in player's
            // Play Games id.
            get { return "local-player"; }
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds and answers at once, with no account chosen; the plugin's
            // Authenticate goes through the Google account sign-in and can fail or be cancelled.
            _authenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        internal void SignOut()
        {
            _authenticated = false;
        }
    }

    public class PlayGamesLeaderboard : ILeaderboard
    {
        private readonly PlayGamesPlatform _platform;
        private IScore[] _scores = new IScore[0];
        private IScore _localUserScore;

        internal PlayGamesLeaderboard(PlayGamesPlatform platform)
        {
            _platform = platform;
        }

        public string id { get; set; }

        public IScore localUserScore
        {
            get { return _localUserScore; }
        }

        public IScore[] scores
        {
            get { return _scores; }
        }

        public void LoadScores(Action<bool> callback)
        {
            _platform.LoadScores(this, callback);
        }

        internal void SetScores(IScore[] scores, IScore localUserScore)
        {
            _scores = scores;
            _localUserScore = localUserScore;
        }
    }

    public class PlayGamesScore : IScore
    {
        internal PlayGamesScore(string leaderboardID, string userID, long value, DateTime date)
        {
            this.leaderboardID = leaderboardID;
            this.userID = userID;
            this.value = value;
            this.date = date;
        }

        public string leaderboardID { get; private set; }

        public string userID { get; private set; }

        public long value { get; internal set; }

        public DateTime date { get; internal set; }

        public int rank { get; internal set; }
    }

    public class PlayGamesAchievement : IAchievement, IAchievementDescription
    {
    }
}
