using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Six.Util;

/// <summary>
/// Decides when an interstitial is shown. Every endless game and every normal or hard challenge
/// counts as a loss, and endless games add their duration. Once the losses reach
/// GameConfig.numberOfLoseThreshold or the time reaches GameConfig.durationThreshold seconds, the
/// next game over or restart shows the interstitial and both counts start again. Nothing is shown
/// while ads are off in the configuration or the settings, or remove ads is owned. The counts are
/// kept under "interstitialstate", so they carry over between sessions.
/// </summary>
public class InterstitialManager : IProvider
{
    public class InterstitialState
    {
        public int loseCount;
        public int playedSeconds;
    }

    private const string INTERSTITIAL_STATE_KEY = "interstitialstate";
    private const string INTERSTITIAL_UNIT = "INTERSTITIAL";

    private InterstitialState _state = new InterstitialState();

    public void InterstitialControlAfterEndlessGame(int durationSeconds)
    {
        _state.loseCount++;
        _state.playedSeconds += durationSeconds;
        SaveState();
        ShowInterstitial();
    }

    /// <summary>
    /// A daily challenge ends on the daily reward, so it neither counts nor shows an interstitial.
    /// </summary>
    public void InterstitialControlAfterChallengeGame(ChallengeType type)
    {
        if (type.Equals(ChallengeType.DAILY))
        {
            return;
        }
        _state.loseCount++;
        SaveState();
        ShowInterstitial();
    }

    /// <summary>
    /// Shows the interstitial when one is due and loaded. A due interstitial that has not loaded
    /// yet is requested, and the counts wait for the next chance.
    /// </summary>
    public void ShowInterstitial()
    {
        if (!AdsAllowed())
        {
            return;
        }
        if (_state.loseCount < GameConfig.numberOfLoseThreshold && _state.playedSeconds < GameConfig.durationThreshold)
        {
            return;
        }

        IAdvertising advertising = GameServices.GetAdvertising();
        if (advertising.CanShowInterstitial(INTERSTITIAL_UNIT))
        {
            advertising.ShowInterstitial(INTERSTITIAL_UNIT, true);
            _state = new InterstitialState();
            SaveState();
        }
        else if (!advertising.IsInterstitialLoading(INTERSTITIAL_UNIT))
        {
            advertising.PrepareInterstitial(INTERSTITIAL_UNIT);
        }
    }

    private bool AdsAllowed()
    {
        return Configuration.DefaultConfiguration.isAdOn
            && GameServices.GetDB().GetBool(SettingsType.ADS_ENABLED, true)
            && !GameServices.GetStoreManager().hasRemoveAds;
    }

    private void SaveState()
    {
        GameServices.GetDB().SetString(INTERSTITIAL_STATE_KEY, Json.Serialize(_state), true);
    }

    #region IProvider
    public void Awake()
    {
    }

    public void Start()
    {
        if (GameServices.GetDB().HasKey(INTERSTITIAL_STATE_KEY))
        {
            _state = Json.Deserialize<InterstitialState>(GameServices.GetDB().GetString(INTERSTITIAL_STATE_KEY, string.Empty)) ?? new InterstitialState();
        }
    }

    public void Destroy()
    {
    }
    #endregion
}
