/*
 * Starts the services as loading scene 0 does, without a game scene, and checks start-up, the
 * high-score service and interstitial pacing. Each test instance gets its own temporary data
 * directory: the constructor resets the engine and points its data path there, and Dispose resets
 * it again and deletes the directory. StartServices loads scene 0 from that directory, hands later
 * scene requests to _loadedScenes, then runs 0.2 of engine time so the store's later answers can
 * arrive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Framework.Services.HiScore;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The services as GameInit starts them (scene 0 as the host loads it). Scene 1 is only recorded, so
/// these tests see the services alone.
/// </summary>
[Collection("Engine")]
public class ServicesTests : IDisposable
{
    /// <summary>
    /// A folder under the temp path named with a hyphen-free GUID, one per test instance, so runs
    /// never share saved data.
    /// </summary>
    private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "services-tests-" + Guid.NewGuid().ToString("N"));
    private readonly List<int> _loadedScenes = new List<int>();

    public ServicesTests()
    {
        ResetEngine();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        // Deletion is recursive; an IOException is swallowed so a failed cleanup does not fail the
        // test.
        try { Directory.Delete(_dataDir, true); } catch (IOException) { }
    }

    private void ResetEngine()
    {
        EngineLoop.Reset();
        EngineLoop.DataPath = _dataDir;
    }

    /// <summary>
    /// GameInit initializes the services while scene 0 loads; the store's answers come on later frames.
    /// </summary>
    private void StartServices()
    {
        Scenes.LoadGame(_dataDir);
        // The handler is set after scene 0 has loaded, so only requests made during the frames run
        // next are recorded.
        EngineLoop.LoadSceneHandler = _loadedScenes.Add;
        EngineLoop.Run(0.2f);
    }

    [Fact]
    public void StartUpStartsEveryServiceAndLoadsTheGameSceneAndTheNextStartKeepsTheUserId()
    {
        StartServices();

        // Start-up must request exactly one scene, scene 1.
        Assert.Equal(new[] { 1 }, _loadedScenes);
        Assert.Empty(EngineLoop.Exceptions);
        Assert.NotNull(GameServices.GetDailyChallengeManager().GetDailyChallenge());
        Assert.True(GameServices.GetChallengeManager().GetChallengeCount() > 0);
        Assert.True(GameServices.GetStore().didFetchProducts);
        string userId = GameServices.GetUserService().GetUserID();

        // The second start reuses the same data directory, so the user id saved by the first start
        // must come back unchanged.
        ResetEngine();
        StartServices();
        Assert.Equal(userId, GameServices.GetUserService().GetUserID());
    }

    [Fact]
    public void HighScoreKeepsOnlyAHigherScore()
    {
        StartServices();
        HighScoreService highScore = GameServices.GetHighScoreManager();

        // 80 is lower than 120, so it changes neither the service nor the stored value.
        highScore.NewScore(120);
        highScore.NewScore(80);

        Assert.Equal(120, highScore.GetHighScore());
        Assert.Equal(120, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));
    }

    [Fact]
    public void InterstitialIsDueAfterTwoMinutesButNeverAfterADailyChallengeOrWithRemoveAds()
    {
        StartServices();
        int shown = 0;
        GameServices.GetAdvertising().AddListener(AdEvent.INTERSTITIAL_SHOWN, (adEvent, data) => shown++);
        AdExtensions.PersistAdStatus(GameServices.GetAdvertising());
        EngineLoop.Run(0.1f);
        InterstitialManager interstitials = GameServices.GetInterstitialManager();

        // Daily-challenge results, repeated up to the lose threshold, must bring no interstitial.
        for (int i = 0; i < GameConfig.numberOfLoseThreshold; i++)
        {
            interstitials.InterstitialControlAfterChallengeGame(ChallengeType.DAILY);
        }
        EngineLoop.Run(0.1f);
        Assert.Equal(0, shown);

        // An endless game lasting exactly durationThreshold is enough for one interstitial.
        interstitials.InterstitialControlAfterEndlessGame(GameConfig.durationThreshold);
        EngineLoop.Run(0.1f);
        Assert.Equal(1, shown);

        // Once remove-ads is bought, the same qualifying game shows none, so the count stays at 1.
        GameServices.GetStoreManager().OnBuyRemoveAds();
        interstitials.InterstitialControlAfterEndlessGame(GameConfig.durationThreshold);
        EngineLoop.Run(0.1f);
        Assert.Equal(1, shown);
    }
}
