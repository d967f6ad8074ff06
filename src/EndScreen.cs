/*
 * The end-of-game menu: it shows the star total and high score and offers home, restart,
 * challenge, skin shop, a rewarded video for bonus stars, and sharing one of three images. Button
 * listeners and the star-group subscription are set in Start and kept until OnDestroy. The two
 * EventBridge listeners, for the rewarded animation and for share images, are added in
 * OnMenuWillAppear and removed in OnMenuWillDisappear, so those events only reach the menu while
 * it is shown. Share textures arrive through the SHARE_SCREEN event, are shown as sprites, and are
 * destroyed when the player leaves through home or restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.Bridge;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class EndScreen : Menu
{
    public Text HighScoreText;
    public Text StarText;
    public Button SkinShopButton;
    public Button RestartButton;
    public Button MainMenuButton;
    public Button ChallengeButton;
    public Button RewardedVideoButton;
    public Image[] ShareImages;
    public Button[] ShareButtons;
    public PagedScrollRect shareScrollRect;
    public IndicatorPanel shareIndicatorPanel;
    /// <summary>
    /// Holds the textures behind the share sprites, so DeleteTextures can destroy them later. It
    /// has three slots, one per share button wired in Start.
    /// </summary>
    public Texture2D[] ShareTextures = new Texture2D[3];

    private void OnStarChanged(Group group, Entity entity, int index, IComponent component)
    {
        // Animates the star label toward the new total, such as after the rewarded bonus is added
        // to the star entity.
        StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);
    }

    private void OnShareButton(int index)
    {
        // The analytics event numbers share slots from one, so slot 0 is reported as 1.
        GameServices.GetEventManager().SendShare("en", index+1);
        GameServices.GetAudio().PlayEffect("UI_TAP");
        // Shares the texture of the sprite that ShareScreenReady built for this slot.
        var texture = ShareImages[index].sprite.texture;
        NativeShare.ShareImage(texture);
        GameServices.GetEventManager().SendUI("share");
    }

    public void OnHomeButton()
    {
        // Frees the share textures before leaving, since this screen's images are not needed after
        // the game is left.
        DeleteTextures();
        GameServices.GetEventManager().SendUI("home");
        GameServices.GetAudio().PlayEffect("UI_TAP");
        _menuManager.PresentMenu(MenuType.Main);
    }

    /// <summary>
    /// Back leaves for home as the home button does: the game under this screen is over.
    /// </summary>
    internal override bool HandleBackButton()
    {
        OnHomeButton();
        return true;
    }

    private void OnRestart()
    {
        DeleteTextures();
        GameServices.GetEventManager().SendUI("restart");
        GameServices.GetAudio().PlayEffect("PLAY");
        // Reads the endless mode of the game that just ended, so the restart uses the same mode.
        EndlessType type = Pools.ui.endlessInfo.type;
        Main.GetInstance().StartEndlessGame(type);
    }

    private void OnChallenge()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP");
        GameServices.GetEventManager().SendUI("challenge");
        _menuManager.PresentMenu(MenuType.Challenge);
    }

    private void OnSkin()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP");
        GameServices.GetEventManager().SendUI("skin");
        _menuManager.PresentMenu(MenuType.SkinShop);
    }

    public void OnVideoReward()
    {
        GameServices.GetAudio().PlayEffect("REWARDED_BUTTON");
        RewardedVideoManager rewardedManager = GameServices.GetRewardedVideoManager();
        // When no video is available, the button stays as it is and only a log line is written.
        if (rewardedManager.isVideoAvailable)
        {
            // Hides the button before the video plays, so it cannot be tapped again while the
            // video is running.
            RewardedVideoButton.gameObject.SetActive(false);
            rewardedManager.ShowVideo(() =>
            {
                GameServices.GetEventManager().SendUI("rewarded");
                // The bonus is granted only in the completion callback. It is added to the current
                // pool value, so a total of 40 with a bonus of 10 becomes 50.
                Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value + GameConfig.REWARDED_BONUS);
                GameServices.GetEventManager().SendEconomy("earn", GameConfig.REWARDED_BONUS, "end_rewarded");
                // Triggers OnRewardedAnimation, but only while the menu is shown, because the
                // listener exists only between OnMenuWillAppear and OnMenuWillDisappear.
                EventBridge<GameEvent>.PublishEvent(GameEvent.REWARDE_VIDEO_ANIMATION, null);
            });
        }
        else
        {
            Debug.Log("no video available");
        }
    }


    private void OnRewardedAnimation(Dictionary<string, object> parameters)
    {
        GetComponent<Animator>().PlayInFixedTime("RewardedVidStar");
        GameServices.GetAudio().PlayEffect("STAR_GAINED");
        // A count of 2 gives three delayed steps of about 0.53 seconds each (2, 1, then 0) before
        // the animator returns to Idle.
        RewardedAnimationLoop(2);
    }

    private void RewardedAnimationLoop(int count)
    {
        // Each step waits about 0.53 seconds. The completion handler either recurses with count -
        // 1 or, once count reaches 0, ends the sequence.
        LeanTween.delayedCall(0.533333361f, () =>
        {
            GameServices.GetAudio().PlayEffect("STAR_GAINED");
        }).setOnComplete(() =>
        {
            if(count == 0)
            {
                GetComponent<Animator>().PlayInFixedTime("Idle");
                // Keeps the button hidden after the animation, so the reward cannot be claimed
                // twice on one screen.
                RewardedVideoButton.gameObject.SetActive(false);
            } else
            {
                GameServices.GetAudio().PlayEffect("STAR_GAINED");
                RewardedAnimationLoop(count - 1);
            }
        });
    }

    public void UpdateRewardButton()
    {
        RewardedVideoManager rewardedManager = GameServices.GetRewardedVideoManager();
        if (rewardedManager.isVideoAvailable)
        {
            RewardedVideoButton.gameObject.SetActive(true);
            RewardedVideoButton.interactable = true;
        }
        else
        {
            RewardedVideoButton.gameObject.SetActive(false);
            // When no video is available, the button is hidden and the advertising service is told
            // to persist its status.
            GameServices.GetAdvertising().PersistAdStatus();
        }
    }

    private int GetNumberOfUnlockedAvailableSkins()
    {
        int count = 0;
        // Counts skins that are still locked but affordable. With 100 stars and locked skins
        // priced 50 and 150, the result is 1.
        foreach(KeyValuePair<int, bool> pair in GameServices.GetSkinManager().GetSavedSkinData().savedData)
        {
            // Is this skin currently locked?
            if (pair.Value == false)
            {
                // Can user still unlock this skin?
                int price = GameServices.GetSkinManager().GetSkinGenerator().skinData[pair.Key].price;
                // The comparison is inclusive, so a skin whose price equals the current star total
                // counts.
                if (price <= Pools.ui.star.value)
                {
                    count++;
                }
            }
        }

        return count;
    }

    private void ShareScreenReady(Dictionary<string,object> parameters)
    {
        // Save received texture to local array
        var shareIndex = (int)parameters["shareIndex"];
        // The event must carry an int "shareIndex" from 0 to 2 and a Texture2D "texture". The
        // stored texture is what DeleteTextures later destroys.
        ShareTextures[shareIndex] = (Texture2D)parameters["texture"];

        // Set sprite texture
        ShareImages[shareIndex].sprite = Sprite.Create(ShareTextures[shareIndex], new Rect(0, 0, ShareTextures[shareIndex].width, ShareTextures[shareIndex].height), Vector2.one * 0.5f);
    }

    public IEnumerator DeleteTexture(Texture t)
    {
        // Waits one second before destroying the texture.
        yield return new WaitForSeconds(1f);
        Destroy(t);
        t = null;
    }

    private void Start()
    {
        // Button listeners
        SkinShopButton.onClick.AddListener(OnSkin);
        RewardedVideoButton.onClick.AddListener(OnVideoReward);
        MainMenuButton.onClick.AddListener(OnHomeButton);
        RestartButton.onClick.AddListener(OnRestart);
        ChallengeButton.onClick.AddListener(OnChallenge);
        // Each lambda captures a fixed slot number, so each button shares its own image.
        ShareButtons[0].onClick.AddListener(() => OnShareButton(0));
        ShareButtons[1].onClick.AddListener(() => OnShareButton(1));
        ShareButtons[2].onClick.AddListener(() => OnShareButton(2));

        // Subscribe to events
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded += OnStarChanged;

        // Configure scroll rect and indactor panel
        int shareImagesCount = 3;
        // Each page is as wide as the scroll view. A width of 600 gives content 1800 wide for
        // three pages.
        float width = shareScrollRect.GetComponent<RectTransform>().rect.width;
        shareScrollRect.pageWidth = width;
        shareScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width * shareImagesCount);
        shareScrollRect.indicatorPanel = shareIndicatorPanel;
    }

    private void OnDestroy()
    {
        SkinShopButton.onClick.RemoveListener(OnSkin);
        RewardedVideoButton.onClick.RemoveListener(OnVideoReward);
        MainMenuButton.onClick.RemoveListener(OnHomeButton);
        RestartButton.onClick.RemoveListener(OnRestart);
        ChallengeButton.onClick.RemoveListener(OnChallenge);
        // RemoveAllListeners is used here because the lambdas added in Start cannot be removed by
        // reference.
        ShareButtons[0].onClick.RemoveAllListeners();
        ShareButtons[1].onClick.RemoveAllListeners();
        ShareButtons[2].onClick.RemoveAllListeners();

        // Unsubscribe from events
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded -= OnStarChanged;
    }

    override internal void OnMenuWillAppear()
    {
        base.OnMenuWillAppear();

        // Subscribe to rewarded animation
        EventBridge<GameEvent>.AddListener(GameEvent.REWARDE_VIDEO_ANIMATION, OnRewardedAnimation);
        EventBridge<GameEvent>.AddListener(GameEvent.SHARE_SCREEN, ShareScreenReady);

        // Move share panel back to default
        shareScrollRect.horizontalNormalizedPosition = 0.5f;
        shareIndicatorPanel.SetIndicator(1);

        // Sets the labels directly rather than animating them, so the screen opens showing the
        // current values.
        StarText.text = Pools.ui.star.value.ToString();
        HighScoreText.text = Pools.ui.highScore.value.ToString();
    }

    override internal void OnMenuWillDisappear()
    {
        base.OnMenuWillDisappear();

        // Unsubscribe from rewarded animation
        EventBridge<GameEvent>.RemoveListener(GameEvent.REWARDE_VIDEO_ANIMATION, OnRewardedAnimation);
        EventBridge<GameEvent>.RemoveListener(GameEvent.SHARE_SCREEN, ShareScreenReady);
    }

    override internal void OnMenuDidDisappear()
    {
        base.OnMenuDidDisappear();
    }

    override internal void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
        UpdateRewardButton();
    }

    override internal void Present(Action onComplete)
    {
        // Completes at once, with no presentation animation.
        onComplete();
    }

    private void DeleteTextures()
    {
        // Loops over ShareImages.Length while indexing ShareTextures, so ShareTextures needs at
        // least that many slots. Each slot is nulled after destroying it.
        for(int i = 0; i < ShareImages.Length; i++)
        {
            Destroy(ShareTextures[i]);
            ShareTextures[i] = null;
        }
    }
}
