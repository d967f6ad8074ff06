/*
 * Runs a paged grid shop where skins are bought with stars or selected. Only a window of pooled
 * buttons around the visible rows exists at a time: OnMenuWillAppear builds the buttons around the
 * current skin, and OnScrollRect builds rows entering the window while returning rows that leave
 * it. Each button is styled as locked, unlocked or selected, and a click always goes to BuySkin.
 * When stars fall short, a popup can offer a rewarded video whose payout reopens the popup with
 * the smaller shortfall. Listeners added on appear are removed on disappear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MenuSystem;
using UnityEngine.UI;
using Entitas;
using BrataRen.Framework.Bridge;

public class SkinShopMenu : Menu
{
    public GameObject gridLayout;
    public Button BackToHome;
    public Text StarText;
    public ScrollRect scrollRect;
    public Text openedSkin;
    public GameObject SkinPopup;
    public GameObject SkinPopupVideoPanel;
    public Text CurrentText;
    public Text MissingText;
    public Text WatchText;
    public Button SkinPopupCloseButton;
    public Button SkinRewardedButton;
    /// <summary>
    /// Computes grid positions for button indices, built once from the row count and the fixed cell
    /// sizes passed in OnMenuWillAppear.
    /// </summary>
    private CustomScrollRect CustomScrollRectContent;
    private Color unSelectedColor = new Color32(253, 184, 20, 255);
    private Color selectedColor = new Color32(91, 193, 61, 255);
    private Button[] buttons;
    private SkinGenerator skinGenerator;
    private SkinSaveData savedSkinData;
    /// <summary>
    /// Number of skins built on each side of selectedSkin on appear, and the button count of the
    /// scrolling window; with rowSize 3 the window is 10 rows.
    /// </summary>
    private int activateButtonCount = 30;
    /// <summary>
    /// Buttons per grid row, set to 3 on each appear.
    /// </summary>
    private int rowSize;
    /// <summary>
    /// Count of grid rows, skinData.Length / rowSize rounded down.
    /// </summary>
    private int columnSize;
    /// <summary>
    /// Index into skinData of the skin shown as selected.
    /// </summary>
    private int selectedSkin;
    private int tempMissingStar;
    private int tempCurrentStar;
    /// <summary>
    /// First live row of the scroll window, compared with the newly computed row in OnScrollRect.
    /// </summary>
    private int tempMin;
    internal override void OnMenuWillAppear()
    {
        // Listeners are added on every appear, so OnMenuDidDisappear must remove each one, or
        // handlers would stack and fire several times.
        base.OnMenuWillAppear();
        BackToHome.onClick.AddListener(OnBackToHomeButton);
        scrollRect.onValueChanged.AddListener(OnScrollRect);
        SkinRewardedButton.onClick.AddListener(OnRewarded);
        SkinPopupCloseButton.onClick.AddListener(OnPopupClose);
        var Group = Pools.ui.GetGroup(UiMatcher.Star);
        Group.OnEntityAdded += OnStarChanged;
        StarText.text = Pools.ui.star.value.ToString();
        SetOpenedSkinText();
        if (skinGenerator == null)
        {
            skinGenerator = GameServices.GetSkinManager().GetSkinGenerator();
        }
        if (savedSkinData == null)
        {
            savedSkinData = GameServices.GetSkinManager().GetSavedSkinData();
        }
        // A value of 0 is treated as not yet loaded, so while the current skin is index 0 it is
        // reread on each appear.
        if (selectedSkin == 0)
        {
            selectedSkin = GameServices.GetDB().GetInt(GameConfig.CURRENT_SKIN_KEY);
        }
        if (buttons == null)
        {
            buttons = new Button[skinGenerator.skinData.Length];
        }
        rowSize = 3;
        columnSize = skinGenerator.skinData.Length / rowSize;
        if(CustomScrollRectContent==null)
        {
            CustomScrollRectContent = new CustomScrollRect(gridLayout.transform, columnSize, rowSize, 222f, 190f, 50f, 50f, 40f);
        }
        // Builds activateButtonCount skins on each side of the selection; for example,
        // selectedSkin 10 with 90 skins gives start 0 and finish 40.
        var startIndex = Mathf.Clamp(selectedSkin-activateButtonCount, 0, skinGenerator.skinData.Length);
        var finishIndex = Mathf.Clamp(selectedSkin+activateButtonCount, 0, skinGenerator.skinData.Length);
        InitializeButtons(startIndex, finishIndex);
        // A position of 1 is the top; for example, selectedSkin 45 of 90 gives 1 - 0.5 + 0.005 =
        // 0.505.
        scrollRect.verticalNormalizedPosition = Mathf.Clamp(1-((float)selectedSkin/skinGenerator.skinData.Length) + 0.005f, 0, 1);
    }
    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
    }
    internal override void Present(System.Action onComplete)
    {
        // Calls onComplete at once, with no transition.
        onComplete();
    }
    internal override void OnMenuDidDisappear()
    {
        base.OnMenuDidDisappear();
        // Sends every live button back to the pool and empties its slot, so the next appear builds
        // fresh buttons.
        ReturnButtons(0,skinGenerator.skinData.Length);
        var Group = Pools.ui.GetGroup(UiMatcher.Star);
        Group.OnEntityAdded -= OnStarChanged;
        BackToHome.onClick.RemoveListener(OnBackToHomeButton);
        scrollRect.onValueChanged.RemoveListener(OnScrollRect);
        SkinPopupCloseButton.onClick.RemoveListener(OnPopupClose);
        SkinRewardedButton.onClick.RemoveListener(OnRewarded);
    }
    void OnStarChanged(Group group, Entity entity, int index, IComponent component)
    {
        // Animates the counter to the star value of the entity added to the Star group.
        StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);
    }
    private void OnScrollRect(Vector2 value)
    {
        // Turns the ScrollRect's top-is-1 value into 0 at the top and 1 at the bottom.
        var scrollValue = (value.y - 1) * -1;
        // firstRow is the first live row. It is clamped so the window of
        // activateButtonCount/rowSize rows never runs past the last column; with fewer rows than
        // the window, every button is already built and it stays 0.
        var firstRow = (int)Mathf.Clamp(scrollValue*(columnSize-(activateButtonCount/rowSize/2)), 0, Mathf.Max(0, columnSize-(activateButtonCount/rowSize)));
        // Scrolling down by one row from row 0 with 90 skins (30 rows, multiplier 25, needs
        // scrollValue of at least 0.04): buttons [0,3) are returned a frame later, and [30,33) are
        // built just below the old window.
        if(tempMin < firstRow)
        {
            StartCoroutine(ReturnButtonsAfterDelay(tempMin*rowSize, firstRow*rowSize));
            InitializeButtons((tempMin+(activateButtonCount/rowSize))*rowSize, (firstRow+(activateButtonCount/rowSize))*rowSize);
            tempMin = firstRow;
        }
        else  if(tempMin > firstRow)
        {
            StartCoroutine(ReturnButtonsAfterDelay((firstRow+(activateButtonCount/rowSize))*rowSize, (tempMin+(activateButtonCount/rowSize))*rowSize));
            InitializeButtons(firstRow*rowSize, tempMin*rowSize);
            tempMin = firstRow;
            
        }
    }
    IEnumerator ReturnButtonsAfterDelay(int startIndex, int finishIndex)
    {
        // Waits one frame before returning the buttons.
        yield return null;
        ReturnButtons(startIndex, finishIndex);
    }
    private void ReturnButtons(int startIndex, int finishIndex)
    {
        for (int i = startIndex; i < finishIndex; i++)
        {
            if (buttons[i] != null)
            {
                // Clearing listeners first stops a pooled button from still calling BuySkin with
                // this index when it is reused; nulling the slot lets SetButton fetch a new one.
                buttons[i].onClick.RemoveAllListeners();
                ObjectPool.GetInstance().ReturnObject(buttons[i].gameObject, "skinButton");
                buttons[i] = null;
            }
        }
    }
    /// <summary>
    /// Handles every click on a skin button in three cases: already owned, affordable, or short of
    /// stars. The last-selected key is written and the theme refreshed whichever case ran.
    /// </summary>
    private void BuySkin(int index)
    {
        // Ownership is kept by skinData id, as InitializeButtons looks it up.
        if (savedSkinData.savedData[skinGenerator.skinData[index].id])
        {
            SelectSkin(index);
            FloatingTextManager.CreateFloatingText("Skin selected", buttons[index].gameObject.transform.position + new Vector3(0f, 1.1f, 0f), 0.9f, 0, 1.5f, new Vector2(180f, 60f), null, Color.black, null, TextAnchor.MiddleCenter);
        }
        else
        {
            // The balance is read from the DB, while the header shows Pools.ui.star.
            var currentStar = GameServices.GetDB().GetInt(GameConfig.STAR_KEY);
            var missingStar = skinGenerator.skinData[index].price;
            // For example, price 50 with 20 stars opens the popup as current 20, 30 missing.
            if (currentStar >= missingStar)
            {
                GameServices.GetAudio().PlayEffect("SKIN_PURCHASED");
                currentStar -= missingStar;
                // Deducts through the star entity so the header counter updates too.
                Pools.ui.starEntity.ReplaceStar(currentStar);
                GameServices.GetSkinManager().SetSkinSavedData(skinGenerator.skinData[index].id);
                SelectSkin(index);
                var dict = new Dictionary<string, string>();
                dict.Add("game_index", GameServices.GetDB().GetInt(GameConfig.GAME_INDEX_KEY).ToString());
                dict.Add("e_type", "buy");
                dict.Add("id", index.ToString());
                dict.Add("price", missingStar.ToString());
                GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__SKIN, dict);
                GameServices.GetEventManager().SendEconomy("spend", missingStar, "skin");
                FloatingTextManager.CreateFloatingText("Skin purchased", buttons[index].gameObject.transform.position + new Vector3(0f, 1.1f, 0f), 0.9f, 0, 1.5f, new Vector2(200f, 60f), null, Color.black, null, TextAnchor.MiddleCenter);
                SetOpenedSkinText();
            }
            else
            {
                PopupOpen(currentStar, missingStar-currentStar);
            }
        }
        GameServices.GetDB().SetInt(GameConfig.LAST_HAND_SELECTED_SKIN_KEY, index, false);
        GameServices.GetThemeManager().changeTheme();
    }
    /// <summary>
    /// Restyles the previously selected button as unlocked if it is still live (it may have been
    /// returned to the pool), saves the choice, then styles the new one. Requires buttons[index] to
    /// be live.
    /// </summary>
    private void SelectSkin(int index)
    {
        if (buttons[selectedSkin] != null)
        {
            UnLockedButton(buttons[selectedSkin], selectedSkin);
        }
        GameServices.GetSkinManager().SetSkin(index);
        selectedSkin = index;
        SelectButton(buttons[selectedSkin], selectedSkin);
    }    
    private void InitializeButtons(int startIndex, int finishIndex)
    {
        for (int i = startIndex; i < finishIndex; i++)
        {
            // A skin missing from savedData or stored as false is shown locked.
            if(savedSkinData.savedData.ContainsKey(skinGenerator.skinData[i].id)) {
                if (savedSkinData.savedData[skinGenerator.skinData[i].id])
                {
                    SetButton(i, false);
                }
                else
                {
                    SetButton(i, true);
                }
            } else {
                SetButton(i, true);
            }
            // Reapplies selected styling when the current skin falls inside the built range.
            if (i == selectedSkin)
            {
                SelectSkin(selectedSkin);
            }
        }
    }
    /// <summary>
    /// Builds a button only when its slot is empty, so buttons that already exist keep their
    /// styling.
    /// </summary>
    private void SetButton(int index, bool locked)
    {
        if (buttons[index] == null)
        {
            Button Cellbutton = ObjectPool.GetInstance().GetObject("skinButton").GetComponent<Button>();
            Cellbutton.gameObject.name = "Skin Button " + index;
            buttons[index] = Cellbutton;
            CustomScrollRectContent.SetPositionForButton(Cellbutton.transform, index);
            Cellbutton.transform.localScale = Vector3.one;
            Cellbutton.gameObject.SetActive(true);
            // Special skins are styled as unlocked even when not owned, though a click still goes
            // through BuySkin.
            if (locked && !GameServices.GetSkinManager().GetSkinAtIndex(index).isSpecial)
            {
                LockedButton(Cellbutton, index);
            }
            else
            {
                UnLockedButton(Cellbutton, index);
            }
            // Filler skins keep their slot and position but stay hidden, which keeps the grid
            // aligned.
            if (GameServices.GetSkinManager().GetSkinAtIndex(index).isFiller)
            {
                Cellbutton.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Children 0 to 6 form the cell layout. The three styling methods each switch a different
    /// subset on, clear listeners and add back a single BuySkin handler. Here the sprite child 1
    /// and the plain child 6 in unSelectedColor are shown.
    /// </summary>
    private void UnLockedButton(Button button, int index)
    {
        button.onClick.RemoveAllListeners();
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = skinGenerator.skinData[index].sprite;
        button.transform.GetChild(2).gameObject.SetActive(false);
        button.transform.GetChild(3).gameObject.SetActive(false);
        button.transform.GetChild(4).gameObject.SetActive(false);
        button.transform.GetChild(5).gameObject.SetActive(false);
        button.transform.GetChild(6).gameObject.SetActive(true);
        button.transform.GetChild(6).GetComponent<Image>().color = unSelectedColor;

        button.onClick.AddListener(() => {
            BuySkin(index);
        });
    }
    private void LockedButton(Button button, int index)
    {
        // Tints the lock child with the current theme's skin menu color.
        var themeId = GameServices.GetThemeManager().GetThemeId();
        var color = GameServices.GetThemeManager().getThemeObject().themes[themeId].SkinMenu_skinColor;

        button.onClick.RemoveAllListeners();
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.transform.GetChild(1).gameObject.SetActive(false);
        button.transform.GetChild(2).GetComponent<Image>().color = color;
        button.transform.GetChild(2).gameObject.SetActive(true);
        button.transform.GetChild(3).gameObject.SetActive(false);
        button.transform.GetChild(4).gameObject.SetActive(true);
        button.transform.GetChild(5).gameObject.SetActive(true);
        // Child 5 shows the price.
        button.transform.GetChild(5).GetComponent<Text>().text = skinGenerator.skinData[index].price.ToString();
        button.transform.GetChild(6).gameObject.SetActive(false);
        button.onClick.AddListener(() => {
            BuySkin(index);
        });
    }
    /// <summary>
    /// Shows children 0, 1, 3 and 6, with child 6 in selectedColor.
    /// </summary>
    private void SelectButton(Button button, int index)
    {
        button.onClick.RemoveAllListeners();
        button.transform.GetChild(0).gameObject.SetActive(true);
        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = skinGenerator.skinData[index].sprite;
        button.transform.GetChild(2).gameObject.SetActive(false);
        button.transform.GetChild(3).gameObject.SetActive(true);
        button.transform.GetChild(4).gameObject.SetActive(false);
        button.transform.GetChild(5).gameObject.SetActive(false);
        button.transform.GetChild(6).gameObject.SetActive(true);
        button.transform.GetChild(6).GetComponent<Image>().color = selectedColor;
        button.onClick.AddListener(() => {
            BuySkin(index);
        });
    }
    /// <summary>
    /// Shows owned over total, for example 12/40. Owned counts true entries in savedData, and the
    /// total leaves out filler skins.
    /// </summary>
    private void SetOpenedSkinText()
    {
        var opened = 0;
        var all = 0;
        foreach (var skinData in GameServices.GetSkinManager().GetSavedSkinData().savedData)
        {
            if (skinData.Value)
            {
                opened++;
            }
        }
        foreach (var skin in GameServices.GetSkinManager().GetSkinGenerator().skinData)
        {
            if (!skin.isFiller)
            {
                all++;
            }
        }
        openedSkin.text = opened + "/" + all;
    }
    private void OnBackToHomeButton()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP");
        _menuManager.Pop();
    }
    private void PopupOpen(int currentStar, int missingStar)
    {
        // Kept so OnRewarded can reopen the popup with updated amounts.
        tempCurrentStar = currentStar;
        tempMissingStar = missingStar;
        CurrentText.text = string.Format("current {0}", currentStar);
        MissingText.text = string.Format("({0} missing)", missingStar);
        var rewardedVideoManager = GameServices.GetRewardedVideoManager();
        SkinPopup.gameObject.SetActive(true);
        // The video panel is shown only when a video is ready.
        if (rewardedVideoManager.isVideoAvailable)
        {
            SkinRewardedButton.interactable = true;
            SkinPopupVideoPanel.gameObject.SetActive(true);
        }
        else
        {
			AdExtensions.PersistAdStatus(GameServices.GetAdvertising());
            SkinPopupVideoPanel.gameObject.SetActive(false);
        }
    }
    private void OnPopupClose()
    {
        SkinPopup.gameObject.SetActive(false);
    }
    private void OnRewarded()
    {
        GameServices.GetAudio().PlayEffect("REWARDED_BUTTON");
        var rewardedVideoManager = GameServices.GetRewardedVideoManager();

        if (rewardedVideoManager.isVideoAvailable)
        {
            OnPopupClose();
            // Closes the popup before the video. After the reward, the popup reopens only if stars
            // are still short: 50 missing reopens with 20 missing, while 30 missing stays closed.
            rewardedVideoManager.ShowVideo(() =>
            {
                GameServices.GetEventManager().SendUI("skin_rewarded");
                Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value + GameConfig.REWARDED_BONUS);
                GameServices.GetEventManager().SendEconomy("earn", GameConfig.REWARDED_BONUS, "skin_rewarded");
                // Disables the reward button after one payout.
                SkinRewardedButton.interactable = false;
                EventBridge<GameEvent>.PublishEvent(GameEvent.REWARDE_VIDEO_ANIMATION);
                if (tempMissingStar - 30 > 0)
                {
                    PopupOpen(tempCurrentStar + 30, tempMissingStar - 30);
                }
            });
        }
        else
        {
            Debug.Log("no video available");
        }
    }
    internal override bool HandleBackButton()
    {
        // A back press closes an open popup first, and a second press presents the Main menu.
        // Either way the press is reported as handled.
        if (SkinPopup.gameObject.activeInHierarchy)
        {
            SkinPopup.gameObject.SetActive(false);
        }
        else
        {
            _menuManager.PresentMenu(MenuType.Main);
        }
        return true;
    }
}
