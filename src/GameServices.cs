using System;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.GameConfigService;
using BrataRen.Framework.Services.GameService;
using BrataRen.Framework.Services.HiScore;
using BrataRen.Framework.Services.StoreSystem;

/// <summary>
/// Creates and holds the game's services, as the game runs on Android: the database over
/// PlayerPrefs, MoPub ads, the Google Play store and sign-in, local notifications and the game's
/// managers. Each getter returns the one instance made by the last Initialize.
/// </summary>
public static class GameServices
{
    /// <summary>
    /// A placeholder; the game's Google Play Games leaderboard id goes here.
    /// </summary>
    private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// The rewarded video's timed score multiplier: the score counts double.
    /// </summary>
    private const int REWARDED_VIDEO_MULTIPLIER = 2;

    private static IDataStore _db;
    private static LogAnalyticsProvider _analytics;
    private static AudioProvider _audio;
    private static MoPubAdvertising _advertising;
    private static AndroidStoreAdapter _store;
    private static GooglePlayServicesProvider _gameService;
    private static HSProvider _highScore;
    private static NotificationProvider _notifications;
    private static GameConfigProvider _gameConfig;
    private static UserService _userService;
    private static GdprClientService _gdprClientService;
    private static AchievementService _achievementService;
    private static InterstitialManager _interstitialManager;
    private static EventManager _eventManager;
    private static SkinManager _skinManager;
    private static ThemeManager _themeManager;
    private static SaveGameManager _saveGameManager;
    private static RewardedVideoManager _rewardedVideoManager;
    private static DailyChallengeManager _dailyChallengeManager;
    private static ChallengeManager _challengeManager;
    private static StoreManager _storeManager;

    /// <summary>
    /// The database comes first and the old data is migrated into it before any provider wakes, since
    /// the providers read their saved state in Awake and Start. Then every Awake, then every Start in
    /// the order the providers need each other: the store before StoreManager, ads before
    /// RewardedVideoManager, notifications before DailyChallengeManager, skins before themes.
    /// </summary>
    public static void Initialize(Action onComplete)
    {
        _analytics = new LogAnalyticsProvider();
        ServiceLocator.Instance.Register<IAnalyticsService>(_analytics);

        DataStore db = new DataStore(new IDataStoreAdapter[] { new PlayerPrefsAdapter() });
        _db = db;
        db.Awake();
        db.Start();
        new BeforeDALRARIODataMigration();

        _gameConfig = new GameConfigProvider();
        _userService = new UserService();
        _audio = new AudioProvider();
        _advertising = new MoPubAdvertising();
        _advertising.RegisterProvider(_analytics);
        _store = new AndroidStoreAdapter(new GameStoreConfig());
        _highScore = new HSProvider();
        _gameService = new GooglePlayServicesProvider(LEADERBOARD_ID);
        _notifications = new NotificationProvider();
        _skinManager = new SkinManager();
        _themeManager = new ThemeManager();
        _saveGameManager = new SaveGameManager();
        _rewardedVideoManager = new RewardedVideoManager(REWARDED_VIDEO_MULTIPLIER);
        _challengeManager = new ChallengeManager();
        _dailyChallengeManager = new DailyChallengeManager();
        _storeManager = new StoreManager();
        _eventManager = new EventManager();
        _interstitialManager = new InterstitialManager();
        _achievementService = new AchievementService();
        _gdprClientService = new GdprClientService();

        List<IProvider> providers = new List<IProvider>
        {
            _analytics,
            _gameConfig,
            _userService,
            _audio,
            _advertising,
            _store,
            _highScore,
            _gameService,
            _notifications,
            _skinManager,
            _themeManager,
            _saveGameManager,
            _rewardedVideoManager,
            _challengeManager,
            _dailyChallengeManager,
            _storeManager,
            _eventManager,
            _interstitialManager,
            _achievementService,
            _gdprClientService
        };

        foreach (IProvider provider in providers)
        {
            provider.Awake();
        }

        foreach (IProvider provider in providers)
        {
            provider.Start();

            // Nothing else calls these: the notifications start from Init, the challenge catalog
            // loads in Init, and a daily set restored in Start is read in Init.
            if (provider == _notifications)
            {
                _notifications.Init();
            }
            else if (provider == _challengeManager)
            {
                _challengeManager.Init();
            }
            else if (provider == _dailyChallengeManager && _dailyChallengeManager.GetDailyChallenge() == null)
            {
                _dailyChallengeManager.Init();
            }
        }

        // The providers' Destroy runs when the application quits, the database's last.
        SceneAttachment.AddQuitListener(() =>
        {
            foreach (IProvider provider in providers)
            {
                provider.Destroy();
            }
            db.Destroy();
        });

        onComplete();
    }

    public static IDataStore GetDB()
    {
        return _db;
    }

    public static IAnalytics GetAnalytics()
    {
        return _analytics;
    }

    public static AudioProvider GetAudio()
    {
        return _audio;
    }

    public static IAdvertising GetAdvertising()
    {
        return _advertising;
    }

    public static IStore GetStore()
    {
        return _store;
    }

    public static IGameService GetGameService()
    {
        return _gameService;
    }

    public static HighScoreService GetHighScoreManager()
    {
        return _highScore;
    }

    public static Notification GetNotifications()
    {
        return _notifications;
    }

    public static IGameConfig GetGameConfigService()
    {
        return _gameConfig;
    }

    public static UserService GetUserService()
    {
        return _userService;
    }

    public static GdprClientService GetGdprClientService()
    {
        return _gdprClientService;
    }

    public static AchievementService GetAchievementService()
    {
        return _achievementService;
    }

    public static InterstitialManager GetInterstitialManager()
    {
        return _interstitialManager;
    }

    public static EventManager GetEventManager()
    {
        return _eventManager;
    }

    public static SkinManager GetSkinManager()
    {
        return _skinManager;
    }

    public static ThemeManager GetThemeManager()
    {
        return _themeManager;
    }

    public static SaveGameManager GetSaveGameManager()
    {
        return _saveGameManager;
    }

    public static RewardedVideoManager GetRewardedVideoManager()
    {
        return _rewardedVideoManager;
    }

    public static DailyChallengeManager GetDailyChallengeManager()
    {
        return _dailyChallengeManager;
    }

    public static ChallengeManager GetChallengeManager()
    {
        return _challengeManager;
    }

    public static StoreManager GetStoreManager()
    {
        return _storeManager;
    }
}
