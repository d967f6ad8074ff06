using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Framework.Services.HiScore;
using Host;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// The services as GameInit starts them (scene 0 as the host loads it). Scene 1 is only recorded, so
/// these tests see the services alone.
/// </summary>
[Collection("Engine")]
public class ServicesTests : IDisposable
{
    private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "services-tests-" + Guid.NewGuid().ToString("N"));
    private readonly List<int> _loadedScenes = new List<int>();

    public ServicesTests()
    {
        ResetEngine();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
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
        EngineLoop.LoadSceneHandler = _loadedScenes.Add;
        EngineLoop.Run(0.2f);
    }

    [Fact]
    public void StartUpStartsEveryServiceAndLoadsTheGameSceneAndTheNextStartKeepsTheUserId()
    {
        StartServices();

        Assert.Equal(new[] { 1 }, _loadedScenes);
        Assert.Empty(EngineLoop.Exceptions);
        foreach (MethodInfo getter in typeof(GameServices).GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name.StartsWith("Get")))
        {
            Assert.True(getter.Invoke(null, null) != null, getter.Name + " gave null");
        }
        Assert.NotNull(GameServices.GetDailyChallengeManager().GetDailyChallenge());
        Assert.True(GameServices.GetChallengeManager().GetChallengeCount() > 0);
        Assert.True(GameServices.GetStore().didFetchProducts);
        string userId = GameServices.GetUserService().GetUserID();

        ResetEngine();
        StartServices();
        Assert.Equal(userId, GameServices.GetUserService().GetUserID());
    }

    [Fact]
    public void HighScoreKeepsOnlyAHigherScore()
    {
        StartServices();
        HighScoreService highScore = GameServices.GetHighScoreManager();

        highScore.NewScore(120);
        highScore.NewScore(80);

        Assert.Equal(120, highScore.GetHighScore());
        Assert.Equal(120, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));
    }

    [Fact]
    public void EffectsPlayOnlyWhileTheSoundSettingIsOn()
    {
        StartServices();

        GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f, false);
        GameServices.GetDB().SetBool(SettingsType.SFX, false);
        GameServices.GetAudio().PlayEffectWithVolume("BLOCK_HIT", 2f);

        Assert.Contains(EngineLoop.LogLines, line => line.Contains("PlayOneShot(UI_TAP)"));
        Assert.DoesNotContain(EngineLoop.LogLines, line => line.Contains("PlayOneShot(BLOCK_HIT)"));
    }

    [Fact]
    public void InterstitialShowsAfterFiveLossesOrTwoMinutesButNotAfterADailyChallenge()
    {
        StartServices();
        int shown = 0;
        GameServices.GetAdvertising().AddListener(AdEvent.INTERSTITIAL_SHOWN, (adEvent, data) => shown++);
        AdExtensions.PersistAdStatus(GameServices.GetAdvertising());
        EngineLoop.Run(0.1f);
        InterstitialManager interstitials = GameServices.GetInterstitialManager();

        for (int i = 0; i < GameConfig.numberOfLoseThreshold - 1; i++)
        {
            interstitials.IntersititialControlAfterEndlessGame(10);
        }
        interstitials.IntersititialControlAfterChallengeGame(ChallengeType.DAILY);
        EngineLoop.Run(0.1f);
        Assert.Equal(0, shown);

        interstitials.IntersititialControlAfterChallengeGame(ChallengeType.NORMAL);
        EngineLoop.Run(0.1f);
        Assert.Equal(1, shown);

        // The counts start again; a restart with nothing due shows nothing, one long game is due.
        interstitials.ShowIntersititial();
        EngineLoop.Run(0.1f);
        Assert.Equal(1, shown);
        interstitials.IntersititialControlAfterEndlessGame(GameConfig.durationThreshold);
        EngineLoop.Run(0.1f);
        Assert.Equal(2, shown);
    }

    [Fact]
    public void RemoveAdsTurnsTheAdsSettingOffAndStopsBannerAndInterstitials()
    {
        StartServices();
        int shown = 0;
        GameServices.GetAdvertising().AddListener(AdEvent.INTERSTITIAL_SHOWN, (adEvent, data) => shown++);
        GameServices.GetAdvertising().PrepareInterstitial("INTERSTITIAL");
        EngineLoop.Run(0.1f);

        GameServices.GetStoreManager().OnBuyRemoveAds();

        Assert.False(GameServices.GetDB().GetBool(SettingsType.ADS_ENABLED, true));
        GameServices.GetAdvertising().ShowBanner();
        for (int i = 0; i < GameConfig.numberOfLoseThreshold; i++)
        {
            GameServices.GetInterstitialManager().IntersititialControlAfterEndlessGame(GameConfig.durationThreshold);
        }
        EngineLoop.Run(0.1f);
        Assert.False(MoPub.IsBannerShown);
        Assert.Equal(0, shown);
    }
}
