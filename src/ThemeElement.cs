/*
 * Colours one UI element from the current theme. Awake takes the Theme asset from the theme
 * manager once, subscribes to the static ThemeManager.OnThemeChanged event and applies the theme
 * at once. Each later change calls onThemeChanged again, which reads the current theme id, picks
 * that entry of themes and, by the type chosen in the inspector, sets the sprite or colour of the
 * element's Image or Text. OnDestroy removes the subscription. The element must carry the
 * component its case writes to, though a few types accept either an Image or a Text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ThemeElement : MonoBehaviour
{
    /// <summary>
    /// Chosen per element in the inspector; it selects both the ThemeStruct field and whether an
    /// Image or a Text receives it.
    /// </summary>
    public ThemeElementType type;

    /// <summary>
    /// Fetched once in Awake and kept; a theme change only moves the index into its themes array,
    /// so a different Theme asset would not be picked up later.
    /// </summary>
    private Theme themeObject;

    public void Awake()
    {
        // The event is static, so the subscription outlives nothing but lasts until OnDestroy
        // removes it.
        ThemeManager.OnThemeChanged += onThemeChanged;

        themeObject = GameServices.GetThemeManager().getThemeObject();

        // Applies the current theme now rather than waiting for the next change event.
        onThemeChanged();
    }

    /// <summary>
    /// Without this, the static event would keep calling onThemeChanged on a destroyed component,
    /// where the GetComponent calls would throw.
    /// </summary>
    private void OnDestroy()
    {
        ThemeManager.OnThemeChanged -= onThemeChanged;
    }

    /// <summary>
    /// Rereads the theme id on every call, so the element shows the theme that is current when the
    /// event fires. The id indexes themes by position, not by the id field: for example, id 2 picks
    /// themes[2], the third entry. The id must be below themes.Length, or the indexing throws.
    /// </summary>
    private void onThemeChanged()
    {
        int themeIndex = GameServices.GetThemeManager().GetThemeId();
        // ThemeStruct is a struct, so this is a copy; the cases only read from it.
        Theme.ThemeStruct theme = themeObject.themes[themeIndex];

        // Each case fetches its component afresh with GetComponent. Where a case writes without a
        // null check, the element must carry that component, because GetComponent then returns
        // null and the assignment throws NullReferenceException.
        switch (type)
        {
            case ThemeElementType.Background:
                // The background takes a sprite rather than a colour.
                GetComponent<Image>().sprite = theme.backgroundSprite;
                // With preserveAspect off, the sprite is stretched to the Image's rect instead of
                // keeping its proportions.
                GetComponent<Image>().preserveAspect = false;
                break;
            // Main menu buttons colour their Image; the play and challenges labels colour their
            // Text.
            case ThemeElementType.MainMenu_PlayButton:
                GetComponent<Image>().color = theme.mainMenu_playButtonColor;
                break;
            case ThemeElementType.MainMenu_PlayButton_Text:
                GetComponent<Text>().color = theme.mainMenu_playButtonTextColor;
                break;
            case ThemeElementType.MainMenu_ChallengesButton:
                GetComponent<Image>().color = theme.mainMenu_challengesButtonColor;
                break;
            case ThemeElementType.MainMenu_ChallengesButton_Text:
                GetComponent<Text>().color = theme.mainMenu_challengesButtonTextColor;
                break;
            case ThemeElementType.MainMenu_ShopButton:
                GetComponent<Image>().color = theme.mainMenu_shopButtonColor;
                break;
            case ThemeElementType.MainMenu_ShopButton_Text:
                GetComponent<Image>().color = theme.mainMenu_shopButtonTextColor;
                break;
            case ThemeElementType.MainMenu_RemoveAdsButton:
                GetComponent<Image>().color = theme.mainMenu_removeAdsButtonColor;
                break;
            case ThemeElementType.MainMenu_RemoveAdsButton_Text:
                GetComponent<Image>().color = theme.mainMenu_removeAdsButtonTextColor;
                break;
            case ThemeElementType.MainMenu_leaderboardButton:
                GetComponent<Image>().color = theme.mainMenu_leaderboardButtonColor;
                break;
            case ThemeElementType.MainMenu_leaderboardButton_Text:
                GetComponent<Image>().color = theme.mainMenu_leaderboardButtonTextColor;
                break;
            case ThemeElementType.MainMenu_settingsButton:
                GetComponent<Image>().color = theme.mainMenu_settingsButtonColor;
                break;
            case ThemeElementType.MainMenu_settingsButton_Text:
                GetComponent<Image>().color = theme.mainMenu_settingsButtonTextColor;
                break;
            // The main menu high score icon is coloured through its Image and the number through
            // its Text.
            case ThemeElementType.MainMenu_highscoreIcon:
                GetComponent<Image>().color = theme.mainMenu_highscoreIconColor;
                break;
            case ThemeElementType.MainMenu_highscoreText:
                GetComponent<Text>().color = theme.mainMenu_highscoreTextColor;
                break;
            // In game, the top mask, high score icon and pause button are Images, and the high
            // score and score labels are Texts.
            case ThemeElementType.InGame_TopMask:
                GetComponent<Image>().color = theme.ingame_TopMaskColor;
                break;
            case ThemeElementType.Ingame_highscoreIcon:
                GetComponent<Image>().color = theme.ingame_highscoreIconColor;
                break;
            case ThemeElementType.Ingame_highscoreText:
                GetComponent<Text>().color = theme.ingame_highscoreTextColor;
                break;
            case ThemeElementType.Ingame_pauseButton:
                GetComponent<Image>().color = theme.ingame_pauseButtonColor;
                break;
            case ThemeElementType.Ingame_scoreText:
                GetComponent<Text>().color = theme.ingame_scoreTextColor;
                break;
            // The challenges menu header and separator are Images, and the levels label is a Text.
            case ThemeElementType.ChallengesMenu_headerBackground:
                GetComponent<Image>().color = theme.challengesMenu_headerBackgroundColor;
                break;
            case ThemeElementType.ChallengesMenu_titleText:
                // The title accepts a Text, an Image or both. Each is coloured only when present,
                // so the same type fits both a label and an icon.
                if (GetComponent<Text>() != null)
                {
                    GetComponent<Text>().color = theme.challengesMenu_titleTextColor;
                }
                if (GetComponent<Image>() != null)
                {
                    GetComponent<Image>().color = theme.challengesMenu_titleTextColor;
                }
                break;
            // The home button has no colour of its own and reuses the title text colour, so it
            // always matches the title.
            case ThemeElementType.ChallengesMenu_homeButton:
                GetComponent<Image>().color = theme.challengesMenu_titleTextColor;
                break;
            // Same Text-or-Image handling as the title.
            case ThemeElementType.ChallengesMenu_dailyText:
                if (GetComponent<Text>() != null)
                {
                    GetComponent<Text>().color = theme.challengesMenu_dailyTextColor;
                }
                if (GetComponent<Image>() != null)
                {
                    GetComponent<Image>().color = theme.challengesMenu_dailyTextColor;
                }
                break;
            case ThemeElementType.ChallengesMenu_levelsText:
                GetComponent<Text>().color = theme.challengesMenu_levelsTextColor;
                break;
            case ThemeElementType.ChallengesMenu_seperator:
                GetComponent<Image>().color = theme.challengesMenu_seperatorColor;
                break;
            // In the skin menu, the header and skin swatches are Images.
            case ThemeElementType.SkinMenu_headerBackground:
                GetComponent<Image>().color = theme.SkinMenu_headerBackgroundColor;
                break;
            // Text, Image or both, as with the challenges title.
            case ThemeElementType.SkinMenu_titleText:
                if (GetComponent<Text>() != null)
                {
                    GetComponent<Text>().color = theme.SkinMenu_titleTextColor;
                }
                if (GetComponent<Image>() != null)
                {
                    GetComponent<Image>().color = theme.SkinMenu_titleTextColor;
                }
                break;
            // Like the challenges home button, it reuses the title colour.
            case ThemeElementType.SkinMenu_homeButton:
                GetComponent<Image>().color = theme.SkinMenu_titleTextColor;
                break;
            case ThemeElementType.SkinMenu_skin:
                GetComponent<Image>().color = theme.SkinMenu_skinColor;
                break;
            // The end screen high score may be a Text, an Image or both.
            case ThemeElementType.EndScreen_highscore:
                if (GetComponent<Text>() != null)
                {
                    GetComponent<Text>().color = theme.EndScreen_highscoreColor;
                }
                if (GetComponent<Image>() != null)
                {
                    GetComponent<Image>().color = theme.EndScreen_highscoreColor;
                }
                break;
            // End screen buttons colour their Image.
            case ThemeElementType.EndScreen_shopButton:
                GetComponent<Image>().color = theme.EndScreen_shopButtonColor;
                break;
            case ThemeElementType.EndScreen_restartButton:
                GetComponent<Image>().color = theme.EndScreen_restartButtonColor;
                break;
            case ThemeElementType.EndScreen_mainMenuButton:
                GetComponent<Image>().color = theme.EndScreen_mainMenuButtonColor;
                break;
            case ThemeElementType.EndScreen_challengesButton:
                GetComponent<Image>().color = theme.EndScreen_challengesButtonColor;
                break;
            case ThemeElementType.EndScreen_rewardedButton:
                GetComponent<Image>().color = theme.EndScreen_rewardedButtonColor;
                break;
            case ThemeElementType.EndScreen_shopButton_Text:
                GetComponent<Image>().color = theme.EndScreen_shopButtonTextColor;
                break;
            case ThemeElementType.EndScreen_restartButton_Text:
                GetComponent<Image>().color = theme.EndScreen_restartButtonTextColor;
                break;
            case ThemeElementType.EndScreen_mainMenuButton_Text:
                GetComponent<Image>().color = theme.EndScreen_mainMenuButtonTextColor;
                break;
            case ThemeElementType.EndScreen_challengesButton_Text:
                GetComponent<Text>().color = theme.EndScreen_challengesButtonTextColor;
                break;
            // Each of the three share button borders reads its own field, so a theme can colour
            // them differently.
            case ThemeElementType.EndScreen_shareButton1_Border:
                GetComponent<Image>().color = theme.EndScreen_shareButton1BorderColor;
                break;
            case ThemeElementType.EndScreen_shareButton2_Border:
                GetComponent<Image>().color = theme.EndScreen_shareButton2BorderColor;
                break;
            case ThemeElementType.EndScreen_shareButton3_Border:
                GetComponent<Image>().color = theme.EndScreen_shareButton3BorderColor;
                break;
            // In the pause popup, the title is a Text; the header, close button, background and
            // buttons are Images.
            case ThemeElementType.PausePopup_headerBackground:
                GetComponent<Image>().color = theme.PausePopup_headerBackgroundColor;
                break;
            case ThemeElementType.PausePopup_titleText:
                GetComponent<Text>().color = theme.PausePopup_titleTextColor;
                break;
            case ThemeElementType.PausePopup_closeButton:
                GetComponent<Image>().color = theme.PausePopup_closeButtonColor;
                break;
            case ThemeElementType.PausePopup_background:
                GetComponent<Image>().color = theme.PausePopup_backgroundColor;
                break;
            case ThemeElementType.PausePopup_volumeButton:
                GetComponent<Image>().color = theme.PausePopup_volumeButtonColor;
                break;
            case ThemeElementType.PausePopup_restartButton:
                GetComponent<Image>().color = theme.PausePopup_restartButtonColor;
                break;
            case ThemeElementType.PausePopup_mainMenuButton:
                GetComponent<Image>().color = theme.PausePopup_mainMenuButtonColor;
                break;
            case ThemeElementType.PausePopup_volumeButton_Text:
                GetComponent<Image>().color = theme.PausePopup_volumeButtonTextColor;
                break;
            case ThemeElementType.PausePopup_restartButton_Text:
                GetComponent<Image>().color = theme.PausePopup_restartButtonTextColor;
                break;
            case ThemeElementType.PausePopup_mainMenuButton_Text:
                GetComponent<Image>().color = theme.PausePopup_mainMenuButtonTextColor;
                break;
            // In the settings popup, the title is a Text; the header, close button, background and
            // buttons are Images.
            case ThemeElementType.SettingsPopup_headerBackground:
                GetComponent<Image>().color = theme.SettingsPopup_headerBackgroundColor;
                break;
            case ThemeElementType.SettingsPopup_titleText:
                GetComponent<Text>().color = theme.SettingsPopup_titleTextColor;
                break;
            case ThemeElementType.SettingsPopup_closeButton:
                GetComponent<Image>().color = theme.SettingsPopup_closeButtonColor;
                break;
            case ThemeElementType.SettingsPopup_background:
                GetComponent<Image>().color = theme.SettingsPopup_backgroundColor;
                break;
            case ThemeElementType.SettingsPopup_button:
                GetComponent<Image>().color = theme.SettingsPopup_buttonColor;
                break;
            // The button label may be a Text, an Image or both, and each one present gets the same
            // colour.
            case ThemeElementType.SettingsPopup_buttonText:
                if (GetComponent<Text>() != null)
                {
                    GetComponent<Text>().color = theme.SettingsPopup_buttonTextColor;
                }
                if (GetComponent<Image>() != null)
                {
                    GetComponent<Image>().color = theme.SettingsPopup_buttonTextColor;
                }
                break;
            // In the custom popup, the title and context body are Texts, and the rest are Images.
            case ThemeElementType.CustomPopup_headerBackground:
                GetComponent<Image>().color = theme.CustomPopup_headerBackgroundColor;
                break;
            case ThemeElementType.CustomPopup_titleText:
                GetComponent<Text>().color = theme.CustomPopup_titleTextColor;
                break;
            case ThemeElementType.CustomPopup_closeButton:
                GetComponent<Image>().color = theme.CustomPopup_closeButtonColor;
                break;
            case ThemeElementType.CustomPopup_background:
                GetComponent<Image>().color = theme.CustomPopup_backgroundColor;
                break;
            case ThemeElementType.CustomPopup_context:
                GetComponent<Text>().color = theme.CustomPopup_contextColor;
                break;
            // In the remove ads popup, the title, price and button label are Texts; the header,
            // close button, background and button are Images.
            case ThemeElementType.RemoveAdsPopup_headerBackground:
                GetComponent<Image>().color = theme.RemoveAdsPopup_headerBackgroundColor;
                break;
            case ThemeElementType.RemoveAdsPopup_titleText:
                GetComponent<Text>().color = theme.RemoveAdsPopup_titleTextColor;
                break;
            case ThemeElementType.RemoveAdsPopup_closeButton:
                GetComponent<Image>().color = theme.RemoveAdsPopup_closeButtonColor;
                break;
            case ThemeElementType.RemoveAdsPopup_background:
                GetComponent<Image>().color = theme.RemoveAdsPopup_backgroundColor;
                break;
            case ThemeElementType.RemoveAdsPopup_priceText:
                GetComponent<Text>().color = theme.RemoveAdsPopup_priceTextColor;
                break;
            case ThemeElementType.RemoveAdsPopup_button:
                GetComponent<Image>().color = theme.RemoveAdsPopup_buttonColor;
                break;
            case ThemeElementType.RemoveAdsPopup_buttonText:
                GetComponent<Text>().color = theme.RemoveAdsPopup_buttonTextColor;
                break;
            // Any other type leaves the element unchanged.
            default:
                break;
        }
    }
}
