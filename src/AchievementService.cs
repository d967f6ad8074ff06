using System.Collections.Generic;
using BrataRen.Framework.Services;
using UnityEngine;

/// <summary>
/// Reports achievement progress to the sign-in service (Social, which Google Play Games makes
/// active). Progress made while the player is not signed in is not reported.
/// </summary>
public class AchievementService : IProvider
{
    /// <summary>
    /// The achievement ids are placeholders; the game's Google Play Games achievement ids go here.
    /// </summary>
    private static readonly Dictionary<AchievementType, string> ACHIEVEMENT_IDS = new Dictionary<AchievementType, string>
    {
        { AchievementType.SCORE, "YOUR_SCORE_ACHIEVEMENT_ID" },
        { AchievementType.STAR, "YOUR_STAR_ACHIEVEMENT_ID" },
        { AchievementType.DAILY_CHALLENGE, "YOUR_DAILY_CHALLENGE_ACHIEVEMENT_ID" }
    };

    public void SetProgress(AchievementType type, int progress)
    {
        if (!GameServices.GetGameService().isAuthenticated)
        {
            return;
        }
        Social.ReportProgress(ACHIEVEMENT_IDS[type], progress, (bool succeeded) =>
        {
            Debug.Log("[AchievementService] Progress " + progress + " on " + type + " reported: " + succeeded);
        });
    }

    #region IProvider
    public void Awake()
    {
    }

    public void Start()
    {
    }

    public void Destroy()
    {
    }
    #endregion
}
