using UnityEngine;
using UnityEngine.Assertions;
using System;
using System.Collections.Generic;

using UnityEngine.SocialPlatforms;

#if !UNITY_EDITOR && UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

using BrataRen.Framework.Services.GameService;

public abstract class GameServiceProvider : IGameService
{
#region Public Interface
    public event EventHandler OnAuthenticate;
    public event EventHandler<RankContainer> OnRankAcquired;

    public bool isAuthenticated { get { return Social.localUser.authenticated; } }
    public int TotalRanks { get { return _totalRanks; } }
    public int PlayerRank { get { return _playerRank; } }
    public bool HasPlayerRank { get { return _playerRank != -1; } }

    public abstract void ShowAchievements();

    public void ShowLeaderboard()
    {
        if (isAuthenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Authenticate();
        }
    }

    public void PostScore(long score)
    {
        if (isAuthenticated)
        {
            Social.ReportScore(score, _leaderboardID, (bool succeeded) =>
            {
                Debug.Log("[GameServiceProvider] Score submmision completed?: " + succeeded);
            });
        }
    }

    // Prereq: User is authenticated
    public void LoadReportedAchievements(Action<IAchievement[]> callback)
    {
        if (!isAuthenticated)
        {
            callback.Invoke(null);
            return;
        }

        Social.Active.LoadAchievements((IAchievement[] achievements) =>
        {
            callback.Invoke(achievements);
        });
    }

    // Prereq: User is authenticated
    public void LoadAllAchievements(Action<IAchievementDescription[]> callback)
    {
        if (!isAuthenticated)
        {
            callback.Invoke(null);
            return;
        }

        Social.Active.LoadAchievementDescriptions((IAchievementDescription[] achievementDescriptions) =>
        {
            callback.Invoke(achievementDescriptions);
        });
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Destroy()
    {
    }
#endregion

#region Protected Interface
    public GameServiceProvider(string leaderboardID)
    {
        _leaderboardID = leaderboardID;
    }

    protected string _leaderboardID { get; private set; }
    protected void FireAuthenticateEvent()
    {
        // Track only once
        if(!PlayerPrefs.HasKey(CONNECTED))
        {
            Dictionary<string, string> eventData = new Dictionary<string, string>();
            eventData.Add("type", "connected");
            GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__GAMECENTER, eventData);
            PlayerPrefs.SetInt(CONNECTED, 1);
        }
        EventHandler h = OnAuthenticate;
        if (h != null)
        {
            h(this, EventArgs.Empty);
        }
    }

    protected void FireRankEvent(int rank, int totalScores = 1, bool succeeded = true)
    {
        EventHandler<RankContainer> eh = OnRankAcquired;
        if (eh != null)
        {
            Debug.Log("[GameServiceProvider] Firing rank acquired event for " + rank + "!");
            eh.Invoke(this, new RankContainer(rank, totalScores, succeeded));
        }
    }

    protected void LoadScoresForLeaderBoard(ILeaderboard lb)
    {
        lb.LoadScores((bool ok) =>
        {
            ProcessLeaderBoard(ok, lb);
        });
    }
#endregion

#region Private Implementation
    private void ProcessLeaderBoard(bool requestSuccessful, ILeaderboard lb)
    {
        if (requestSuccessful)
        {
            int playerScore = (int)lb.localUserScore.value;
            // ** Order is important **
            // If game service score is higher than what is on the phone
            if (playerScore != 0 && playerScore > GameServices.GetHighScoreManager().GetHighScore())
            {
                Debug.Log("[GameServiceProvider] Game service top score (" + playerScore + ") is higher than default (" + GameServices.GetHighScoreManager().GetHighScore() + "), replacing...");
                GameServices.GetHighScoreManager().NewScore(playerScore);
            }
            else if(GameServices.GetHighScoreManager().GetHighScore() > playerScore)
            {
                // Post current local high score to the game service
                PostScore(GameServices.GetHighScoreManager().GetHighScore());
            }

            int rank = lb.localUserScore.rank;
            _playerRank = rank;
            _totalRanks = lb.scores.Length;
            FireRankEvent(rank, lb.scores.Length);
        }
        else
        {
            Debug.Log("[GameServiceProvider] Could not load leaderboard data!");
            FireRankEvent(0, 1, false);
        }
    }

    private int _playerRank = -1;
    private int _totalRanks = 0;
    private const string CONNECTED = "CONNECTED";
#endregion

#region IGameService
    public abstract void Authenticate();
    public abstract void SignOut();
    public abstract void SyncPlayerData();
#endregion
}
