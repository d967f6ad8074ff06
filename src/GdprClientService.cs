using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.Services;
using UnityEngine;

/// <summary>
/// Stands in for the consent (GDPR) SDK, which cannot be had. Its boot completes in Start, during the
/// services' start-up, and is told as the "gdpr-boot-complete" event. The privacy settings open the
/// privacy policy page; when the player comes back the consent is applied again, which is told by
/// the same event (Main then requests the banner again).
/// </summary>
public class GdprClientService : IProvider
{
    public const string BOOT_COMPLETE_EVENT = "gdpr-boot-complete";

    /// <summary>
    /// A placeholder; the game's privacy policy page goes here.
    /// </summary>
    private const string PRIVACY_POLICY_URL = "https://YOUR_PRIVACY_POLICY_URL";

    public void ShowPrivacyPolicySettings()
    {
        Application.OpenURL(PRIVACY_POLICY_URL);
        EventDispatcher.DispatchEvent(BOOT_COMPLETE_EVENT);
    }

    #region IProvider
    public void Awake()
    {
    }

    public void Start()
    {
        EventDispatcher.DispatchEvent(BOOT_COMPLETE_EVENT);
    }

    public void Destroy()
    {
    }
    #endregion
}
