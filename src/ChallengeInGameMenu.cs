/*
 * Shows the in-game challenge HUD: a star counter, a row of star slots and a pause button. When
 * the menu appears it subscribes to the ui pool's Star group and to the finish-challenge trigger,
 * and it unsubscribes when it disappears. While subscribed, each added Star entity raises the
 * stored star count, tweens the counter, flies a pooled star toward the slots and lights the next
 * slot. Pause can come from the button, the back button or the app going to the background.
 */
using MenuSystem;
using System;
using UnityEngine;
using UnityEngine.UI;


public class ChallengeInGameMenu : Menu {
    public Text StarText;
    public Button PauseButton;
    public GameObject StarAnimation;

    public Text DistanceText, ChallengeInfoText;
    public Image[] StarImages;
    /// <summary>
    /// A slot shows disabledColor until its star is earned, then enabledColor.
    /// </summary>
    public Color disabledColor = new Color32(195, 193, 187, 255), enabledColor = new Color32(226, 168, 21, 255);

    /// <summary>
    /// Runs once for each entity added to the Star group. The stored count goes up before
    /// UpdateStarImages reads it, so the slot that lights is the new star's.
    /// </summary>
    void OnStarChanged(Entitas.Group group, Entitas.Entity entity, int index, Entitas.IComponent component) {
        Pools.core.gameState.data.starCount++;
        StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);

        StarExplosionAnimation();
        UpdateStarImages();
    }

    /// <summary>
    /// Lights and pulses only the newest slot, scaling it to 2x and back over 0.6 s. With starCount
    /// 2 the slot at index 1 changes. A count of 0 or above 3 changes nothing.
    /// </summary>
    void UpdateStarImages() {
        int starCount = Pools.core.gameState.data.starCount;

        if((starCount - 1 >= 0) && (starCount - 1 < 3)) {
            StarImages[starCount - 1].GetComponent<Image>().color = enabledColor;
            LeanTween.scale(StarImages[starCount - 1].GetComponent<RectTransform>(), Vector3.one * 2f, 0.3f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
                LeanTween.scale(StarImages[starCount - 1].GetComponent<RectTransform>(), Vector3.one, 0.3f).setEase(LeanTweenType.easeInQuad);
            });

        }
    }

    /// <summary>
    /// Flies a pooled star away from the distance text over 0.6 s while it turns one full circle
    /// and pulses to 2x scale.
    /// </summary>
    void StarExplosionAnimation() {

        float animDuration = 0.6f;
        float yValueEnd = 630f;
        float yValueStart = 50;
        // startPos is a world position, but the moves below are in local space under this menu.
        Vector3 startPos = DistanceText.transform.position;

        GameObject star = ObjectPool.GetInstance().GetObject("star");
        star.transform.SetParent(transform);
        star.transform.localScale = Vector3.one;
        star.transform.position = startPos;
        star.gameObject.SetActive(true);

        LeanTween.scale(star.GetComponent<RectTransform>(), Vector3.one * 2f, animDuration / 2).setEase(LeanTweenType.easeOutSine).setOnComplete(() => {
            LeanTween.scale(star.GetComponent<RectTransform>(), Vector3.one, animDuration / 2).setEase(LeanTweenType.easeInSine);
        });
        LeanTween.value(star, (float value) => {
            star.transform.localEulerAngles = new Vector3(0f, 0f, value);
        }, 0, 360f, animDuration);

        // The first leg ends halfway up at y = 50 + (630 - 50) / 2 = 340. The second leg then
        // reaches y 630.
        LeanTween.moveLocal(star, new Vector3(-455f, yValueStart + (yValueEnd - yValueStart) / 2f, 0), animDuration / 2).setOnComplete(() => {
            LeanTween.moveLocal(star, new Vector3(-480f, yValueEnd, 0), animDuration / 2).setOnComplete(() => {
                // On arrival the star goes back to the pool after 0.1 s. The particle effect plays
                // for its own duration, with the star sound.
                LeanTween.delayedCall(0.1f, () => {
                    ObjectPool.GetInstance().ReturnObject(star, "star");
                });

                StarAnimation.gameObject.SetActive(true);
                GameServices.GetAudio().PlayEffect("STAR_GAINED");
                LeanTween.delayedCall(StarAnimation.GetComponent<ParticleSystem>().duration, () => {
                    StarAnimation.gameObject.SetActive(false);
                });
            });
        });



    }

    /// <summary>
    /// Hiding the button also keeps OnApplicationPause from opening the pause menu once the
    /// challenge has ended.
    /// </summary>
    void OnChallengeEnd(Entitas.Group group, Entitas.Entity entity, int index, Entitas.IComponent component) {
        PauseButton.gameObject.SetActive(false);

    }
    void OnPauseButton() {
        GameServices.GetEventManager().SendUI("pause");
        GameServices.GetAudio().PlayEffect("UI_TAP");
        _menuManager.PresentMenu(MenuType.Pause);
    }

    #region UI Event
    internal override void OnMenuWillAppear() {
        base.OnMenuWillAppear();
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded += OnStarChanged;
        // Seeds the counter with the current value, because AnimatedText.SetInt parses the shown
        // text as its starting number.
        StarText.text = Pools.ui.star.value.ToString();

        for(int i = 0; i < StarImages.Length; i++) {
            StarImages[i].transform.localScale = Vector2.one;
        }

        // Resets every slot and then relights the stars already earned, so a menu shown again
        // mid-challenge matches the count.
        for(int i = 0; i < (StarImages.Length); i++) {
            StarImages[i].GetComponent<Image>().color = disabledColor;
        }

        // Stars past the number of slots light no image, as in UpdateStarImages.
        int numberOfStars = Pools.core.gameState.data.starCount;
        for(int i = 0; i < numberOfStars && i < StarImages.Length; i++) {
            StarImages[i].GetComponent<Image>().color = enabledColor;
        }
        Pools.ui.GetGroup(Entitas.Matcher.AllOf(UiMatcher.TriggerFinishChallenge)).OnEntityAdded += OnChallengeEnd;
    }
    internal override void OnMenuDidDisappear() {
        base.OnMenuDidDisappear();

        PauseButton.gameObject.SetActive(true);

        // Each appearance adds its handlers with +=, so removing them here keeps them from
        // stacking on the next appearance.
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded -= OnStarChanged;
        Pools.ui.GetGroup(Entitas.Matcher.AllOf(UiMatcher.TriggerFinishChallenge)).OnEntityAdded -= OnChallengeEnd;


        FloatingTextManager.ClearTexts();
    }
    /// <summary>
    /// Appears at once with no transition, calling onComplete straight away.
    /// </summary>
    internal override void Present(Action onComplete) {
        onComplete();
    }
    #endregion

    #region View Lifecycle
    private void Awake() {
        PauseButton.onClick.AddListener(OnPauseButton);
    }
    private void OnDestroy() {
        PauseButton.onClick.RemoveListener(OnPauseButton);
    }
    /// <summary>
    /// Going to the background opens pause only while the button is shown and at least one block
    /// has been destroyed.
    /// </summary>
    void OnApplicationPause(bool isPaused) {
        if(isPaused &&
            PauseButton.gameObject.activeInHierarchy &&
            Pools.core.gameState.data.blocksDestroyed != 0) {
            _menuManager.PresentMenu(MenuType.Pause);
        }
    }
    #endregion

    /// <summary>
    /// The back button behaves like a pause tap and reports the press as handled.
    /// </summary>
    internal override bool HandleBackButton() {
        OnPauseButton();
        return true;
    }
}
