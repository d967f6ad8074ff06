/*
 * A theme asset holds an array of palettes, each with a background sprite, piece colours and one
 * colour per UI element of each screen. ThemeElement reads the palette at the current theme id and
 * copies one of these fields onto its Image or Text, picked by its element type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ScriptableObject, so the palettes live in an asset edited in the inspector rather than in
/// code.
/// </summary>
public class Theme : ScriptableObject
{
    /// <summary>
    /// Serializable, so Unity saves each palette inside the asset and shows its fields in the
    /// inspector.
    /// </summary>
    [Serializable]
    public struct ThemeStruct
    {
        /// <summary>
        /// Stored with the palette; ThemeElement does not read it, because it picks a palette by
        /// its position in the array.
        /// </summary>
        public int id;
        public Sprite backgroundSprite;
        public Color[] pieceColors;

        public Color mainMenu_playButtonColor;
        public Color mainMenu_playButtonTextColor;
        public Color mainMenu_challengesButtonColor;
        public Color mainMenu_challengesButtonTextColor;
        public Color mainMenu_shopButtonColor;
        public Color mainMenu_shopButtonTextColor;
        public Color mainMenu_removeAdsButtonColor;
        public Color mainMenu_removeAdsButtonTextColor;
        public Color mainMenu_leaderboardButtonColor;
        public Color mainMenu_leaderboardButtonTextColor;
        public Color mainMenu_settingsButtonColor;
        public Color mainMenu_settingsButtonTextColor;

        public Color mainMenu_highscoreIconColor;
        public Color mainMenu_highscoreTextColor;

        public Color ingame_TopMaskColor;
        public Color ingame_highscoreIconColor;
        public Color ingame_highscoreTextColor;
        public Color ingame_pauseButtonColor;
        public Color ingame_scoreTextColor;

        public Color challengesMenu_headerBackgroundColor;
        /// <summary>
        /// ThemeElement also applies this colour to title images and to the challenges home button.
        /// </summary>
        public Color challengesMenu_titleTextColor;
        public Color challengesMenu_dailyTextColor;
        public Color challengesMenu_levelsTextColor;
        public Color challengesMenu_seperatorColor;
        public Color challengesMenu_normalLevelUnlockedColor;
        public Color challengesMenu_normalLevelLockedColor;
        public Color challengesMenu_hardLevelUnlockedColor;
        public Color challengesMenu_hardLevelLockedColor;
        public Color challengesMenu_dailyLevelUnlockedColor;
        public Color challengesMenu_dailyLevelLockedColor;

        public Color SkinMenu_headerBackgroundColor;
        /// <summary>
        /// Shared the same way with the skin menu title image and home button.
        /// </summary>
        public Color SkinMenu_titleTextColor;
        public Color SkinMenu_skinColor;

        /// <summary>
        /// Applied to the end screen high score whether it is a Text or an Image.
        /// </summary>
        public Color EndScreen_highscoreColor;
        public Color EndScreen_shopButtonColor;
        public Color EndScreen_restartButtonColor;
        public Color EndScreen_mainMenuButtonColor;
        public Color EndScreen_challengesButtonColor;
        public Color EndScreen_rewardedButtonColor;
        public Color EndScreen_shopButtonTextColor;
        public Color EndScreen_restartButtonTextColor;
        public Color EndScreen_mainMenuButtonTextColor;
        public Color EndScreen_challengesButtonTextColor;
        public Color EndScreen_shareButton1BorderColor;
        public Color EndScreen_shareButton2BorderColor;
        public Color EndScreen_shareButton3BorderColor;

        public Color PausePopup_headerBackgroundColor;
        public Color PausePopup_titleTextColor;
        public Color PausePopup_closeButtonColor;
        public Color PausePopup_backgroundColor;
        public Color PausePopup_volumeButtonColor;
        public Color PausePopup_restartButtonColor;
        public Color PausePopup_mainMenuButtonColor;
        public Color PausePopup_volumeButtonTextColor;
        public Color PausePopup_restartButtonTextColor;
        public Color PausePopup_mainMenuButtonTextColor;

        public Color SettingsPopup_headerBackgroundColor;
        public Color SettingsPopup_titleTextColor;
        public Color SettingsPopup_closeButtonColor;
        public Color SettingsPopup_backgroundColor;
        public Color SettingsPopup_buttonColor;
        /// <summary>
        /// Applied to a settings button label's Text, its Image, or both.
        /// </summary>
        public Color SettingsPopup_buttonTextColor;

        public Color CustomPopup_headerBackgroundColor;
        public Color CustomPopup_titleTextColor;
        public Color CustomPopup_closeButtonColor;
        public Color CustomPopup_backgroundColor;
        public Color CustomPopup_contextColor;

        public Color RemoveAdsPopup_headerBackgroundColor;
        public Color RemoveAdsPopup_titleTextColor;
        public Color RemoveAdsPopup_closeButtonColor;
        public Color RemoveAdsPopup_backgroundColor;
        public Color RemoveAdsPopup_priceTextColor;
        public Color RemoveAdsPopup_buttonColor;
        public Color RemoveAdsPopup_buttonTextColor;
    }

    /// <summary>
    /// Indexed by the theme id from the theme manager, so id 0 is the first palette. Each element
    /// reads the palette afresh on every theme change.
    /// </summary>
    public ThemeStruct[] themes;
}
