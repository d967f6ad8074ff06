/*
 * Connects the game service to Google Play Games. Awake activates the platform, sets the default
 * leaderboard and reloads two persisted flags. Authenticate starts sign-in, and a successful
 * sign-in calls PostScore with the stored high score, passes a leaderboard for the configured id
 * to LoadScoresForLeaderBoard and calls FireAuthenticateEvent. The flags live in static fields, so
 * all instances share them, and sign-in changes are written to the game database.
 */
using BrataRen.Framework.Services.GameService;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.SocialPlatforms;

using System;

using UnityEngine;

public class GooglePlayServicesProvider : GameServiceProvider {

    public static bool initialAuth = true;

    public static bool _isAuthenticated = false;
        
    private static string INITIAL_AUTH = "GPGSInitialAuth";
    private static string SIGNED_IN = "GPGSIsSignedIn";

	public GooglePlayServicesProvider (string leaderboardID) : base(leaderboardID) {
	}
	
	public override void Start() {
	}
	
	public override void Awake() {
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        ((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(_leaderboardID);

        initialAuth = GameServices.GetDB().GetBool(INITIAL_AUTH, true);
        _isAuthenticated = GameServices.GetDB().GetBool(SIGNED_IN, false);
	}
	
    public override void ShowAchievements( ) {
        if (isAuthenticated) {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        } else {
            Authenticate();
        }
    }
	
	// Authentication
	public override void Authenticate( ){
        // The first-sign-in flag is cleared and saved once, whether or not this attempt succeeds;
        // sign-in starts only if the local user isn't already authenticated.
        if (initialAuth) {
            initialAuth = false;
            GameServices.GetDB().SetBool(INITIAL_AUTH, false, true);
        }
        if(!Social.localUser.authenticated) {
            Social.localUser.Authenticate(OnPlayerAuthenticated);
        }
    }

    public override void SignOut() {
        ((PlayGamesPlatform)Social.Active).SignOut();
        GameServices.GetDB().SetBool(SIGNED_IN, false, true);
        _isAuthenticated = false;
    }
	
	private void OnPlayerAuthenticated(bool isAuthenticated) {
		if(isAuthenticated) {
            // Send High score
            int score = GameServices.GetHighScoreManager().GetHighScore();
            PostScore(score);
            SyncPlayerData();
            _isAuthenticated = true;
            FireAuthenticateEvent();
		}else {
            Debug.Log("[GooglePlayServicesProvider] Could not authenticate with GooglePlay!");
		}
        // Also saved on failure, which writes back whatever value the flag already held.
        GameServices.GetDB().SetBool(SIGNED_IN, _isAuthenticated, true);
	}
	
	public override void SyncPlayerData() {
        var leaderboard = PlayGamesPlatform.Instance.CreateLeaderboard();
        leaderboard.id = _leaderboardID;
        LoadScoresForLeaderBoard(leaderboard);
    }
}
