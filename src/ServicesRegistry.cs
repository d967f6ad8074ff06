/*
 * Enums naming services. SixServices starts with the same six names as FrameworkServices, in the
 * same order, and then adds fourteen more.
 */
using BrataRen.Framework.Core;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.Settings;
using UnityEngine;

public enum FrameworkServices
{
    Advertising,
    Analytics,
    Audio,
    Database,
    Settings,
    UserService
}

/// <summary>
/// Because the first six names keep the order of FrameworkServices, an integer cast between the two
/// enums maps each shared name to itself.
/// </summary>
public enum SixServices
{
    Advertising,
    Analytics,
    Audio,
    Database,
    Settings,
    UserService,
    Highscore,
    GameService,
    ABTest,
    SaveGameManager,
    Notification,
    SkinManager,
    RewardedVideoManager,
    ChallengeManager,
    EventManager,
    DailyChallengeManager,
    Achievement,
    Store,
    Verification,
    StoreManager
}
