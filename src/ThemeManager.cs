/*
 * Creates a shared Theme object on demand, reports the current skin's theme id, and broadcasts
 * theme changes through a static event. autoEnableDisableThemes checks each skin that has a start
 * or end date. It hides skins whose start is still ahead and switches to a skin once while the
 * current time is inside its window. It switches back to the last hand-selected skin once after
 * that window ends. Per-skin database flags stop each switch from repeating, and every switch
 * raises OnThemeChanged and returns to the main menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrataRen.Framework.Services;
using UnityEngine.Events;
using System.Globalization;

public class ThemeManager : IProvider
{

    public delegate void ThemeChanged();
	/// <summary>
	/// Static, so all ThemeManager instances share one subscriber list.
	/// </summary>
	public static event ThemeChanged OnThemeChanged;

    private Theme themeObject = null;

    public void changeTheme()
	{
		// Skipped when nobody has subscribed, since raising a null event would throw.
		if(OnThemeChanged != null)
		{
			OnThemeChanged();
		}
	}

	public Theme getThemeObject()
	{
        // Loads and clones the Themes resource only on first use. Unity's null check is also true
        // after the clone is destroyed, so a destroyed clone is loaded again.
        if (themeObject == null)
        {
            themeObject = MonoBehaviour.Instantiate(Resources.Load<Theme>("Themes"));
        }
		return themeObject;
	}

	public ThemeManager()
	{
		
	}

	public int GetThemeId()
	{
		return GameServices.GetSkinManager().GetSkin().themeId;
	}
    public void autoEnableDisableThemes()
    {
        string dateFormatInString = "dd MMM yyyy HH:mm";
        for (int i = 0; i < GameServices.GetSkinManager().GetSkinGenerator().skinData.Length; i++)
        {
            var skin = GameServices.GetSkinManager().GetSkinGenerator().skinData[i];
            // Skins with neither date set are left untouched.
            if (skin.startDate != String.Empty || skin.endDate != String.Empty)
            {
                string theme = "isSkinAutoEnabledBefore_" + skin.id;//to check if theme had automatically been enabled earlier
                string themeDisable = "isSkinAutoDisabledBefore_" + skin.id;//to check if theme had automatically been disabled earlier

                DateTime data1;
                // A missing start date counts as already started, and a missing end date counts as
                // never ending.
                if (skin.startDate != String.Empty)
                {
                    data1 = DateTime.ParseExact(skin.startDate, dateFormatInString, CultureInfo.InvariantCulture);
                }
                else
                {
                    data1 = DateTime.MinValue;
                }
                DateTime data2;
                if (skin.endDate != String.Empty)
                {
                    data2 = DateTime.ParseExact(skin.endDate, dateFormatInString, CultureInfo.InvariantCulture);
                }
                else
                {
                    data2 = DateTime.MaxValue;
                }

                // The skin is marked as filler, and so hidden, until its start time passes.
                // Otherwise it is shown.
                if (DateTime.Compare(DateTime.Now, data1) < 0)
                {
                    var item=GameServices.GetSkinManager().GetSkinAtIndex(skin.id); //hide skin item
                    item.isFiller = true;
                    GameServices.GetSkinManager().GetSkinGenerator().skinData[skin.id] = item;
                }
                else
                {
                    var item=GameServices.GetSkinManager().GetSkinAtIndex(skin.id); //display skin item
                    item.isFiller = false;
                    GameServices.GetSkinManager().GetSkinGenerator().skinData[skin.id] = item;
                }

                // The comparisons are strict, so the exact start instant does not enable the skin.
                // The stored flag stops it from being enabled again on later calls.
                if (DateTime.Compare(DateTime.Now, data1) > 0 && DateTime.Compare(DateTime.Now, data2) < 0 && !GameServices.GetDB().GetBool(theme, false))
                {
                    //Auto enable theme
                    GameServices.GetSkinManager().SetSkin(skin.id);
                    GameServices.GetThemeManager().changeTheme();
                    GameServices.GetDB().SetBool(theme, true, true);//to automatically enable theme only once

                    Main.GetInstance().GoToMainMenuFromGame();
                }

                // This cannot fire in the same pass as the enable block, which needs the current
                // time to be before the end. It falls back to skin 0 if no hand-selected skin was
                // saved.
                if (GameServices.GetSkinManager().GetSkinId() == skin.id && DateTime.Compare(DateTime.Now, data2) > 0 && !GameServices.GetDB().GetBool(themeDisable, false))
                {
                    GameServices.GetSkinManager().SetSkin(GameServices.GetDB().GetInt(GameConfig.LAST_HAND_SELECTED_SKIN_KEY, 0));
                    GameServices.GetThemeManager().changeTheme();
                    GameServices.GetDB().SetBool(themeDisable, true, true);
                    Main.GetInstance().GoToMainMenuFromGame();
                }
            }
        }
    }
    public void Awake() { 
	}
	public void Start() { 
	}
	public void Destroy() { 
	}
}
