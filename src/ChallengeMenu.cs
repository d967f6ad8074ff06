/*
 * Builds and runs a level-select screen with three kinds of challenge: normal and hard levels in a
 * long scrolling grid, plus three daily levels on fixed buttons. When the menu is about to show,
 * it subscribes to daily-challenge, star and button events, fetches the challenge list and saved
 * results once, and sizes the grid. Only a window of about four rows of grid buttons exists at a
 * time. These come from an object pool and are handed back as the scroll position moves. Each
 * button is drawn locked or unlocked from saved data and the manager's last level, and opens its
 * level through Main before switching to the in-game menu. The matching disappear callback removes
 * every subscription that the appear callback added.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeMenu : MenuSystem.Menu
{
    public Button BackToHome;
    public Text StarText;
    public Button[] DailyChallengeButtons;
    public Text DailyChallengeText;
    public Text LevelRatioText;
    private CustomScrollRect CustomScrollRectContent;
    public GameObject gridLayout;
    public ScrollRect scrollRect;
    public Button normalModeTabButton;
    public Text normalModeTabText;
    public GameObject scrollBar;
    private Button[] buttons; // challengeData is stored in respect to index of this list.
    public Button hardModeTabButton;
    public Text hardModeTabText;
    public Button CrossPromo1010;
    public Button CrossPromoMerged;

    // data
    private ChallengeSaveData savedChallengeData;
    /// <summary>
    /// Results for hard levels, read by key "challenge" + id, the same key scheme the normal data
    /// uses.
    /// </summary>
    private ChallengeSaveData savedHardChallengeData;
    private ChallengeSaveData savedDailyChallengeData;
    private ChallengeGenerator challenges;
    private ChallengeGenerator dailyChallenges;
    /// <summary>
    /// Index of the highest daily button that may be unlocked. ReInitDailyChallenges resets it to
    /// 0, and InitializeDailyButtons raises it as it walks the three daily levels.
    /// </summary>
    private int lastDailyUnlocked;

    //button sprites
    public Sprite HexagonImage;
    public Sprite DedecagonImage;

    //private helpers
    private int activateButtonCount = 12;
    private int rowSize;
    private int columnSize;
    /// <summary>
    /// First grid row of the current live window. OnScrollRect compares it with the newly computed
    /// row to decide which rows to release and which to build.
    /// </summary>
    private int tempMin;
    private ChallengeType selectedType;

    /// <summary>
    /// Runs before every showing. Later calls reuse the references cached here instead of fetching
    /// them again.
    /// </summary>
    internal override void OnMenuWillAppear()
    {
        base.OnMenuWillAppear();
        StarText.text = Pools.ui.star.value.ToString();
        UpdateDailyText();
        // Each handler added here is removed in OnMenuDidDisappear; without that pairing, every
        // extra showing would add another copy and the handlers would fire several times.
        GameServices
            .GetDailyChallengeManager()
            .OnDailyChallengeActive += HandleOnDailyChallengeActive;
        GameServices
            .GetDailyChallengeManager()
            .OnDailyChallengeExpire += HandleOnDailyChallengeExpire;
        GameServices
            .GetDailyChallengeManager()
            .OnDailyChallengeUpdate += HandleOnDailyChallengeUpdate;
        Pools.ui.GetGroup(UiMatcher.DailyChallengeBonus).OnEntityAdded += OnDailyStarAdded;
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded += OnStarAdded;
        // The generator and both saved-data objects are fetched only when null, so they are read
        // on the first showing and reused after that.
        if (challenges == null)
        {
            challenges = GameServices
                .GetChallengeManager()
                .GetChallengeGenerator();
        }

        if (savedChallengeData == null)
        {
            savedChallengeData = GameServices
                .GetChallengeManager()
                .GetSavedChallengeData(ChallengeType.NORMAL);
        }

        if (savedHardChallengeData == null)
        {
            savedHardChallengeData = GameServices
                .GetChallengeManager()
                .GetSavedChallengeData(ChallengeType.HARD);
        }


        if (buttons == null)
        {
            buttons = new Button[challenges.challengeData.Count];
        }

        rowSize = 3;
        // Integer division gives full rows; for example, 61 levels give 20. The grid below is
        // built with columnSize + 1 rows so that a partly filled last row still has slots.
        columnSize = challenges.challengeData.Count / rowSize;
        if (CustomScrollRectContent == null)
        {
            // Built once and reused. The numeric arguments set the grid's cell and spacing layout,
            // and their exact meaning lies inside CustomScrollRect.
            CustomScrollRectContent = new CustomScrollRect(gridLayout.transform,
                columnSize + 1,
                rowSize, 240, 240, 10, 50, 60);
        }

        // Moves the grid's first child into the slot just after the last challenge, which is slot
        // index Count.
        var position = CustomScrollRectContent.GetPositionForButton(challenges.challengeData.Count);
        gridLayout.transform.GetChild(0).localPosition = position;
        BackToHome.onClick.AddListener(OnBackToHomeButton);
        CrossPromo1010.onClick.AddListener(On1010CrossPromo);
        CrossPromoMerged.onClick.AddListener(OnMergedCrossPromo);
        scrollRect.onValueChanged.AddListener(OnScrollRect);
        // The daily buttons and the selected tab are built after the button listeners are
        // attached, so the freshly drawn buttons can react at once.
        ReInitDailyChallenges();
        ShowSelectedType();
        // Both mode tabs are shown only when the remote config value ModesEnabled equals 1.
        // Otherwise the screen stays on whatever selectedType holds.
        hardModeTabButton.gameObject
            .SetActive(GameServices.GetGameConfigService().GetInt("ModesEnabled") == 1);
        normalModeTabButton.gameObject
            .SetActive(GameServices.GetGameConfigService().GetInt("ModesEnabled") == 1);
    }

    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
        // Rebuilds the daily buttons a second time once the menu has fully appeared. The null
        // check skips this if the daily data was never loaded.
        if (dailyChallenges != null) ReInitDailyChallenges();
    }

    internal override void Present(Action onComplete)
    {
        // There is no entry animation; the completion callback is called at once.
        onComplete();
    }

    internal override void OnMenuWillDisappear()
    {
        base.OnMenuWillDisappear();
        // Cancels every LeanTween tween and delayed call with callComplete set to true, including
        // the star and animator calls that this menu schedules.
        LeanTween.cancelAll(true);
    }

    internal override void OnMenuDidDisappear()
    {
        base.OnMenuDidDisappear();
        // Undoes each subscription and listener added in OnMenuWillAppear, so a hidden menu no
        // longer reacts to daily-challenge or star events.
        GameServices
            .GetDailyChallengeManager()
            .OnDailyChallengeActive -= HandleOnDailyChallengeActive;
        GameServices
            .GetDailyChallengeManager()
            .OnDailyChallengeExpire -= HandleOnDailyChallengeExpire;
        GameServices
            .GetDailyChallengeManager()
            .OnDailyChallengeUpdate -= HandleOnDailyChallengeUpdate;
        Pools.ui.GetGroup(UiMatcher.DailyChallengeBonus).OnEntityAdded -= OnDailyStarAdded;
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded -= OnStarAdded;
        BackToHome.onClick.RemoveListener(OnBackToHomeButton);
        scrollRect.onValueChanged.RemoveListener(OnScrollRect);
        CrossPromo1010.onClick.RemoveListener(On1010CrossPromo);
        CrossPromoMerged.onClick.RemoveListener(OnMergedCrossPromo);
    }

    private void OnScrollRect(Vector2 value)
    {
        // Maps the vertical scroll value to the first live row. For example, with columnSize 20
        // and value.y 0.5, (1 - 0.5) * (20 - 2) gives 9, clamped to 0..16. A y of 1 is the top,
        // and smaller y means further down.
        var current_min = Mathf.Clamp((int) ((1 - value.y) * (columnSize - activateButtonCount / rowSize / 2)), 0,
            columnSize - activateButtonCount / rowSize);

        if (tempMin < current_min)
        {
            // Scrolling down from row 8 to row 9 releases buttons 24..26 (rows 8 to 9) and builds
            // buttons 36..38 (rows 12 to 13), so the window slides by one row.
            StartCoroutine(ReturnButtonsAfterDelay(tempMin * rowSize, current_min * rowSize));
            InitializeButtons((tempMin + activateButtonCount / rowSize) * rowSize,
                (current_min + activateButtonCount / rowSize) * rowSize, selectedType);
            tempMin = current_min;
        }
        else if (tempMin > current_min)
        {
            // Scrolling up does the reverse: it releases the rows that fall off the bottom of the
            // window and builds the rows now entering at the top.
            StartCoroutine(ReturnButtonsAfterDelay((current_min + activateButtonCount / rowSize) * rowSize,
                (tempMin + activateButtonCount / rowSize) * rowSize));
            InitializeButtons(current_min * rowSize, tempMin * rowSize, selectedType);
            tempMin = current_min;
        }
    }

    /// <summary>
    /// Waits one frame before releasing the buttons, so the outgoing row is released after the
    /// incoming row has been built.
    /// </summary>
    private IEnumerator ReturnButtonsAfterDelay(int startIndex, int finishIndex)
    {
        yield return null;
        ReturnButtons(startIndex, finishIndex);
    }

    private void ReturnButtons(int startIndex, int finishIndex)
    {
        // Slots that are already null are skipped, so overlapping or repeated ranges do no harm.
        // Listeners are cleared before pooling because each OpenLevel lambda holds the old index
        // and type.
        for (int i = startIndex; i < finishIndex; i++)
        {
            if (buttons[i] != null)
            {
                buttons[i].onClick.RemoveAllListeners();
                ObjectPool.GetInstance().ReturnObject(buttons[i].gameObject, "levelButton");
                buttons[i] = null;
            }
        }
    }

    private void InitializeButtons(int startIndex, int finishIndex,
        ChallengeType type)
    {
        // A level is unlocked only if it has a saved entry and its index is at or below the
        // manager's last level for that type; in every other case it is drawn locked.
        for (int i = startIndex; i < finishIndex; i++)
        {
            if (savedChallengeData.data.ContainsKey("challenge" +
                                                    challenges.challengeData[i].id))
            {
                if (i <= GameServices
                        .GetChallengeManager()
                        .GetLastLevel(type))
                {
                    SetButton(i, false, type);
                }
                else
                {
                    SetButton(i, true, type);
                }
            }
            else
            {
                SetButton(i, true,
                    type);
            }
        }
    }

    private void SetButton(int index, bool locked, ChallengeType type)
    {
        bool reInit = false;
        // A slot that already holds a button is left as it is, so calling this again for a live
        // index neither re-pools nor redraws that button.
        if (buttons[index] == null)
        {
            reInit = true;
        }

        if (reInit)
        {
            Button button = ObjectPool.GetInstance().GetObject("levelButton")
                .GetComponent<Button>();
            if (type.Equals(ChallengeType.NORMAL))
            {
                button.gameObject.name = "Normal Button " + index;
            }
            else
            {
                button.gameObject.name = "Hard Button " + index;
            }

            buttons[index] = button;
            CustomScrollRectContent.SetPositionForButton(button.transform, index);
            button.transform.localScale = Vector3.one;
            button.gameObject.SetActive(true);
            if (locked)
            {
                LockedButton(button, index, type);
            }
            else
            {
                UnLockedButton(button, index, type);
            }
        }
    }

    /// <summary>
    /// Button children are used by position. Child 0 is the shape (hexagon for normal, the other
    /// sprite for hard), tinted by the theme. Child 1 is hidden here and shown when locked. Child 2
    /// is hidden in both states. Child 3 is the level-number text, and child 4 shows the saved
    /// stars.
    /// </summary>
    private void UnLockedButton(Button button, int index, ChallengeType type)
    {
        if (type.Equals(ChallengeType.NORMAL))
        {
            int theme = GameServices.GetThemeManager().GetThemeId();
            Color color = GameServices.GetThemeManager().getThemeObject()
                .themes[theme].challengesMenu_normalLevelUnlockedColor;
            button.transform.GetChild(0).GetComponent<Image>()
                .sprite = HexagonImage;
            button.transform.GetChild(0).GetComponent<Image>()
                .color = color;
            button.transform.GetChild(4).GetComponent<StarController>()
                .SetStar(savedChallengeData.data["challenge" +
                                                 challenges.challengeData[index].id]);
        }
        else
        {
            int theme = GameServices.GetThemeManager().GetThemeId();
            Color color = GameServices.GetThemeManager().getThemeObject()
                .themes[theme].challengesMenu_hardLevelUnlockedColor;
            button.transform.GetChild(0).GetComponent<Image>()
                .sprite = DedecagonImage;
            button.transform.GetChild(0).GetComponent<Image>()
                .color = color;
            button.transform.GetChild(4).GetComponent<StarController>()
                .SetStar(savedHardChallengeData.data["challenge" +
                                                     challenges.challengeData[index].id]);
        }

        button.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        button.transform.GetChild(1).gameObject.SetActive(false);
        button.transform.GetChild(2).gameObject.SetActive(false);
        button.transform.GetChild(3).gameObject.SetActive(true);
        var text = button.transform.GetChild(3)
            .GetComponent<Text>();
        ChallengeData target = challenges.challengeData[index];
        text.text = target.id.ToString();
        // The lambda captures index and type, which is why ReturnButtons must remove all listeners
        // before pooling the button.
        button.onClick.AddListener(() => { OpenLevel(index, type); });
        button.interactable = true;
    }

    private void LockedButton(Button button, int index,
        ChallengeType type)
    {
        // Same shape, tint source and stars as the unlocked case, but with the locked colours and
        // only child 1 shown.
        if (type.Equals(ChallengeType.NORMAL))
        {
            int theme = GameServices.GetThemeManager().GetThemeId();
            Color color = GameServices.GetThemeManager().getThemeObject()
                .themes[theme].challengesMenu_normalLevelLockedColor;
            button.transform.GetChild(0).GetComponent<Image>()
                .sprite = HexagonImage;
            button.transform.GetChild(0).GetComponent<Image>()
                .color = color;
            button.transform.GetChild(4).GetComponent<StarController>()
                .SetStar(savedChallengeData.data["challenge" +
                                                 challenges.challengeData[index].id]);
        }
        else
        {
            int theme = GameServices.GetThemeManager().GetThemeId();
            Color color = GameServices.GetThemeManager().getThemeObject()
                .themes[theme].challengesMenu_hardLevelLockedColor;
            button.transform.GetChild(0).GetComponent<Image>()
                .sprite = DedecagonImage;
            button.transform.GetChild(0).GetComponent<Image>()
                .color = color;
            button.transform.GetChild(4).GetComponent<StarController>()
                .SetStar(savedHardChallengeData.data["challenge" +
                                                     challenges.challengeData[index].id]);
        }

        button.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(2).gameObject.SetActive(false);
        button.transform.GetChild(3).gameObject.SetActive(false);
        button.transform.localScale = Vector3.one;
        // A listener is attached even though the button is not interactable, so the button cannot
        // be clicked until interactable is turned on.
        button.onClick.AddListener(() => { OpenLevel(index, type); });
        button.interactable = false;
    }

    private void OpenLevel(int index, ChallengeType type)
    {
        // Stops any scroll movement that is still under way and disables the tapped button before
        // the game starts, so a second tap cannot start the level again while the menu switches.
        scrollRect.StopMovement();
        buttons[index].interactable = false;
        GameServices.GetAudio().PlayEffect("PLAY", 1f, 1f);
        Main.GetInstance().StartChallengeGame(index, type);
        // Go to game
        _menuManager.PresentMenu(MenuSystem.MenuType.ChallengeInGame);

        if (type.Equals(ChallengeType.NORMAL))
            GameServices.GetEventManager()
                .SendUI("play_ch");
        else if (type.Equals(ChallengeType.HARD))
            GameServices.GetEventManager()
                .SendUI("play_hch");
    }

    private void OnBackToHomeButton()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f);
        GameServices.GetEventManager()
            .SendUI("home");
        _menuManager.PresentMenu(MenuSystem.MenuType.Main);
    }

    /// <summary>
    /// Adds one star every 0.533333 seconds through chained delayed calls, then returns the
    /// Animator to Idle1. For example, count 3 gives three increments over about 1.6 seconds.
    /// </summary>
    private void RewardedAnimationLoop(int count)
    {
        if (count == 0)
        {
            GetComponent<Animator>()
                .PlayInFixedTime("Idle1"); // set idle frame
            return;
        }

        GameServices.GetAudio().PlayEffect("STAR_GAINED", 1f, 1f);
        Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value + 1);
        LeanTween.delayedCall(0.533333f, () => { RewardedAnimationLoop(count - 1); });
    }

    private void OnStarAdded(Entitas.Group group,
        Entitas.Entity entity,
        int index,
        Entitas.IComponent component)
    {
        // Updates the animated star counter whenever a star entity is added to the UI pool.
        StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);
    }

    private void SetRatioText()
    {
        // Shows progress as last level over total, such as "14/60". The total is always the normal
        // generator's count, whichever type is selected.
        LevelRatioText.text = GameServices
                                  .GetChallengeManager()
                                  .GetLastLevel(selectedType) +
                              "/" +
                              challenges.challengeData.Count;
    }

    public void ChangeSelectedType(int i)
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f);
        // Index 1 selects hard and index 0 selects normal, and the type and analytics event change
        // only when the selection actually changes. ShowSelectedType runs in every case, so
        // tapping the current tab redraws it.
        if (selectedType.Equals(ChallengeType.NORMAL) &&
            i == 1)
        {
            selectedType = ChallengeType.HARD;
            GameServices.GetEventManager()
                .SendUI("c_hard");
        }
        else if (selectedType.Equals(ChallengeType.HARD) &&
                 i == 0)
        {
            selectedType = ChallengeType.NORMAL;
            GameServices.GetEventManager()
                .SendUI("c_normal");
        }

        ShowSelectedType();
    }

    public void ShowSelectedType()
    {
        // Every live button is returned first, because the grid is about to be rebuilt for the
        // other type.
        ReturnButtons(0, challenges.challengeData.Count);
        if (selectedType.Equals(ChallengeType.HARD))
        {
            int theme = GameServices.GetThemeManager().GetThemeId();
            Color color = GameServices.GetThemeManager().getThemeObject()
                .themes[theme].challengesMenu_hardLevelUnlockedColor;
            hardModeTabButton.GetComponent<Image>().color = color;
            hardModeTabText.color = Color.white;
            normalModeTabButton.GetComponent<Image>().color = Color.white;
            normalModeTabText.color = color;
            // Scrolls so the last level's row is near the top. For example, last level 14 with 60
            // saved entries: 14 / 3 = 4 by integer division, 4 * 3 = 12, 12 / 60 = 0.2, and 1 -
            // 0.2 + 0.005 = 0.805, clamped to 0..1. The divisor is the saved-data count, not the
            // challenge count.
            scrollRect.verticalNormalizedPosition = Mathf.Clamp(
                1 - (GameServices
                              .GetChallengeManager()
                              .GetLastLevel(selectedType) / rowSize) *
                rowSize / (float) savedHardChallengeData.data.Count +
                0.005f, 0, 1);
        }
        else if (selectedType.Equals(ChallengeType.NORMAL))
        {
            int theme = GameServices.GetThemeManager().GetThemeId();
            Color color = GameServices.GetThemeManager().getThemeObject()
                .themes[theme].challengesMenu_normalLevelUnlockedColor;
            normalModeTabButton.GetComponent<Image>().color = color;
            normalModeTabText.color = Color.white;
            hardModeTabButton.GetComponent<Image>().color = Color.white;
            hardModeTabText.color = color;
            scrollRect.verticalNormalizedPosition = Mathf.Clamp(
                1 - (GameServices
                               .GetChallengeManager()
                               .GetLastLevel(selectedType) / rowSize) *
                rowSize / (float) savedChallengeData.data.Count +
                0.005f, 0, 1);
        }

        SetRatioText();
        var last_unlocked = GameServices
            .GetChallengeManager()
            .GetLastLevel(selectedType);

        // Builds buttons from 6 before the last level up to 12 after it. For example, last level
        // 14 builds indices 8 to 25, both bounds clamped to 0..Count.
        var min = Mathf.Clamp(last_unlocked - activateButtonCount / 2, 0,
            challenges.challengeData.Count);
        var max = Mathf.Clamp(last_unlocked + activateButtonCount, 0,
            challenges.challengeData.Count);

        InitializeButtons(min, max,
            selectedType);
    }

    internal override bool HandleBackButton()
    {
        _menuManager.PresentMenu(MenuSystem.MenuType.Main);
        return true;
    }

    private void SetDailyButton(int index, bool locked)
    {
        // Daily buttons are fixed scene objects, not pooled. This only shows the button and
        // chooses its locked or unlocked look.
        Button button = DailyChallengeButtons[index];
        button.gameObject.SetActive(true);
        if (locked)
        {
            LockedDailyButton(button, index);
        }
        else
        {
            UnLockedDailyButton(button, index);
        }
    }

    private void UnLockedDailyButton(Button button, int index)
    {
        int theme = GameServices.GetThemeManager().GetThemeId();
        Color color = GameServices.GetThemeManager().getThemeObject()
            .themes[theme].challengesMenu_dailyLevelUnlockedColor;

        // Listeners are cleared first because these buttons are reused every time
        // ReInitDailyChallenges runs; otherwise each rebuild would add another OpenDailyLevel
        // call.
        button.onClick.RemoveAllListeners();
        button.transform.GetChild(0).GetComponent<Image>()
            .color = color;

        button.transform.GetChild(1).gameObject.SetActive(false);
        button.transform.GetChild(2).gameObject.SetActive(false);
        button.transform.GetChild(3).gameObject.SetActive(true);
        var text = button.transform.GetChild(3)
            .GetComponent<Text>();
        ChallengeData target = dailyChallenges.challengeData[index];
        text.text = target.id.ToString();
        button.transform.GetChild(4).GetComponent<StarController>()
            .SetStar(savedDailyChallengeData.data["challenge" +
                                                  dailyChallenges.challengeData[index].id]);
        button.onClick.AddListener(() => { OpenDailyLevel(index); });
        button.interactable = true;
    }

    private void LockedDailyButton(Button button, int index)
    {
        int theme = GameServices.GetThemeManager().GetThemeId();
        Color color = GameServices.GetThemeManager().getThemeObject()
            .themes[theme].challengesMenu_dailyLevelLockedColor;

        button.onClick.RemoveAllListeners();
        button.transform.GetChild(0).GetComponent<Image>()
            .color = color;

        button.transform.GetChild(1).gameObject.SetActive(true);
        button.transform.GetChild(2).gameObject.SetActive(false);
        button.transform.GetChild(3).gameObject.SetActive(false);
        button.transform.GetChild(4).GetComponent<StarController>()
            .SetStar(savedDailyChallengeData.data["challenge" +
                                                  dailyChallenges.challengeData[index].id]);
        button.transform.localScale = Vector3.one;
        button.onClick.AddListener(() => { OpenDailyLevel(index); });
        button.interactable = false;
    }

    private void InitializeDailyButtons()
    {
        // Walks exactly three daily levels, so the daily generator must supply at least three.
        // Earning more than 2 stars on level i raises lastDailyUnlocked to i + 1. For example, 3
        // stars on the first level unlock the second level, if that level has a saved entry.
        for (int i = 0; i < 3; i++)
        {
            if (savedDailyChallengeData.data.ContainsKey("challenge" +
                                                         dailyChallenges
                                                             .challengeData[i].id))
            {
                if (savedDailyChallengeData.data["challenge" +
                                                 dailyChallenges.challengeData[i].id] > 2)
                {
                    lastDailyUnlocked = i + 1;
                }

                // Level 0 is unlocked whenever its saved entry exists, because lastDailyUnlocked
                // starts at 0.
                if (i <= lastDailyUnlocked)
                {
                    SetDailyButton(i, false);
                }
                else
                {
                    SetDailyButton(i, true);
                }
            }
            else
            {
                SetDailyButton(i, true);
            }
        }
    }

    private void OpenDailyLevel(int index)
    {
        // Disables the first Button found on this daily button or its children, blocking a
        // repeated tap while the game starts.
        DailyChallengeButtons[index].GetComponentInChildren<Button>()
            .interactable = false;
        GameServices.GetAudio().PlayEffect("PLAY", 1f, 1f);
        Main.GetInstance().StartChallengeGame(index, ChallengeType.DAILY);
        // Go to game
        _menuManager.PresentMenu(MenuSystem.MenuType.ChallengeInGame);
        GameServices.GetEventManager()
            .SendUI("play_dch");
    }

    private void OnDailyStarAdded(Entitas.Group group,
        Entitas.Entity entity,
        int index,
        Entitas.IComponent component)
    {
        // Bonus level 1 gives 1 star, level 2 gives 3 and level 3 gives 6, each with its own
        // animation. Any other level does nothing.
        if (entity.dailyChallengeBonus.level == 1)
        {
            DailyBonusAnimation(1, 1);
        }
        else if (entity.dailyChallengeBonus.level == 2)
        {
            DailyBonusAnimation(2, 3);
        }
        else if (entity.dailyChallengeBonus.level == 3)
        {
            DailyBonusAnimation(3, 6);
        }
    }

    private void DailyBonusAnimation(int anim, int loop)
    {
        // Times are measured from now. The animation and first star come at 0.15 s, and later
        // stars 0.533333 s apart after that. Idle is scheduled from now, not from 0.15 s, so with
        // loop 3 the stars land near 0.15, 0.68 and 1.22 s and Idle1 plays at 1.6 s.
        LeanTween.delayedCall(0.15f, () =>
        {
            GetComponent<Animator>().PlayInFixedTime("Daily_Star_Anim_0" + anim);
            for (int i = 0; i < loop; i++)
            {
                LeanTween.delayedCall(0.533333f * i, () =>
                {
                    Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value + 1);
                    GameServices.GetAudio().PlayEffect("STAR_GAINED", 1f, 1f);
                });
            }
        });
        LeanTween.delayedCall(0.533333f * loop, () => { GetComponent<Animator>().PlayInFixedTime("Idle1"); });
    }

    private void HandleOnDailyChallengeExpire(DailyChallengeManager manager)
    {
        UpdateDailyText();
    }

    private void HandleOnDailyChallengeActive(DailyChallengeManager manager)
    {
        UpdateDailyText();
        ReInitDailyChallenges();
    }

    private void HandleOnDailyChallengeUpdate(DailyChallengeManager manager)
    {
        UpdateDailyText();
    }

    public void UpdateWithTimeSpan(
        TimeSpan duration,
        TimeSpan remainingTime)
    {
        // Formats as two-digit hours and minutes. Only the Hours component is used, so 1 day 2 h 5
        // min shows as "02:05".
        DailyChallengeText.text = remainingTime.Hours.ToString("D2")
                                  + ":"
                                  + remainingTime.Minutes.ToString("D2");
    }

    private void ReInitDailyChallenges()
    {
        lastDailyUnlocked = 0;
        dailyChallenges = GameServices
            .GetDailyChallengeManager()
            .GetDailyChallenge();
        savedDailyChallengeData = GameServices
            .GetDailyChallengeManager()
            .GetDailySavedChallengeData();
        InitializeDailyButtons();
    }

    public void UpdateDailyText()
    {
        DailyChallengeManager dailyChallengeManager = GameServices
            .GetDailyChallengeManager();
        // When no daily challenge is active, the text keeps whatever it showed before.
        if (dailyChallengeManager.hasActiveDailyChallenge)
            UpdateWithTimeSpan(
                dailyChallengeManager.activeDailyChallenge.Value.duration,
                dailyChallengeManager.activeDailyChallenge.Value.remainingTime);
    }

    public void On1010CrossPromo()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f);
        // Opens an external tracking link, then logs a cross-promotion event tagged "ch" for
        // normal and "hch" for any other selected type.
        Application.OpenURL("https://app.adjust.com/YOUR_1010_TRACKER_TOKEN");
        if (selectedType.Equals(ChallengeType.NORMAL))
        {
            GameServices.GetEventManager()
                .SendCrossPromotion("ch", "1010");
        }
        else
        {
            GameServices.GetEventManager()
                .SendCrossPromotion("hch", "1010");
        }
    }

    public void OnMergedCrossPromo()
    {
        // Same flow as On1010CrossPromo with its own link and the tag "merged", but it plays no
        // tap sound.
        Application.OpenURL("https://app.adjust.com/YOUR_MERGED_TRACKER_TOKEN");
        if (selectedType.Equals(ChallengeType.NORMAL))
        {
            GameServices.GetEventManager()
                .SendCrossPromotion("ch", "merged");
        }
        else
        {
            GameServices.GetEventManager()
                .SendCrossPromotion("hch", "merged");
        }
    }
}
