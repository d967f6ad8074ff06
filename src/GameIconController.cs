/*
 * Shows the game icons only while the ADS_ENABLED setting is false. The check runs once in Start
 * and again whenever the database reports a change to that setting.
 */
using UnityEngine;

public class GameIconController : MonoBehaviour
{
    public GameObject[] gameIcons;
    public GameIconController()
    {
    }

    void Start()
    {
        UpdateGameIcons();

        GameServices.GetDB().AddListener<object>(SettingsType.ADS_ENABLED, OnAdsSettingsChanged);
    }

    private void UpdateGameIcons()
    {
        // The default of true keeps the icons hidden when the setting has never been stored.
        EnableGameIcons(!GameServices.GetDB().GetBool(SettingsType.ADS_ENABLED, true));
    }

    private void EnableGameIcons(bool active)
    {
        for (var i = 0; i < gameIcons.Length; i++) {
            gameIcons[i].gameObject.SetActive(active);
        }
    }

    void OnAdsSettingsChanged(object setting, object currentValue)
    {
        UpdateGameIcons();
    }

    void OnDestroy()
    {
        // Unsubscribes so the database does not call back into a destroyed object.
        GameServices.GetDB().RemoveListener<object>(SettingsType.ADS_ENABLED, OnAdsSettingsChanged);
    }
}
