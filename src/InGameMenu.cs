/*
 * The in-game overlay: it shows score, high score, stars and distance-based effects, and offers
 * pause plus two head-start booster buttons. Subscriptions to the ui pool's Score, HighScore, Star
 * and TriggerLastCall groups are added in OnMenuWillAppear and removed in OnMenuWillDisappear, so
 * the overlay reacts only while it is shown. OnMenuDidAppear decides at session start which
 * booster, if any, to offer. Buying with stars or finishing a rewarded video creates a
 * StartBooster entity in the core pool. Button listeners live from Awake to OnDestroy, and an
 * application pause opens the Pause menu once play has begun.
 */
using System;
using Entitas;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class InGameMenu : Menu
{
    public Text ScoreText;
    public Text HighScoreText;
    public Text StarText;
    public Text DistanceText;
    public Text EndlessInfoText;
    public Text EndlessHighScoreInfoText;
    public Button PauseButton;
    public Image Mask;
    public GameObject StarAnimation;
    public Button BoosterStarButton;
    public Button BoosterRewardedButton;

    private void OnScoreChanged(Group group, Entity entity, int index, IComponent component)
    {
        // When the score reaches exactly 5, both booster offers are withdrawn for the rest of the
        // run.
        if(Pools.ui.score.value == 5)
        {
            BoosterStarButton.gameObject.SetActive(false);
            BoosterRewardedButton.gameObject.SetActive(false);
        }

        ScoreText.GetComponent<AnimatedText>().SetInt(entity.score.value);
    }

    private void OnHighScoreChanged(Group group, Entity entity, int index, IComponent component)
    {
        int highScoreAmount = entity.highScore.value;

        /* UI: Set highScoreAmount on high score text  */
        HighScoreText.GetComponent<AnimatedText>().SetInt(highScoreAmount);

        // The game-state flag limits the sound and banner to once per game. OnMenuDidAppear
        // pre-sets it when the stored high score is 0, so a first game does not celebrate.
        if (!Pools.core.gameState.data.highscoreTriggered)
        {
            GameServices.GetAudio().PlayEffect("NEW_HIGHSCORE");
            Pools.core.gameState.data.highscoreTriggered = true;
            EndlessHighScoreInfoText.gameObject.SetActive(true);
            // The banner stays visible for one second.
            LeanTween.delayedCall(1f, () =>
            {
                EndlessHighScoreInfoText.gameObject.SetActive(false);
            });
        }
    }

    private void OnStarChanged(Group group, Entity entity, int index, IComponent component)
    {
        // Compares against the number currently in the label, so only increases trigger the flying
        // star. StarText must hold an integer string, which OnMenuWillAppear sets before
        // subscribing.
        if(entity.star.value > int.Parse(StarText.text))
        {
            StarExplosionAnimation();
        }

        StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);
    }

    private void LastCallTriggered(Group group, Entity entity, int index, IComponent component)
    {
        // Hides pause and the mask while the info text shows. The END sound plays at 3 seconds,
        // and the normal controls return at 3.5 seconds.
        PauseButton.gameObject.SetActive(false);
        Mask.gameObject.SetActive(false);
        EndlessInfoText.gameObject.SetActive(true);
        LeanTween.delayedCall(3f, () =>
        {
            GameServices.GetAudio().PlayEffect("END");
        });
        LeanTween.delayedCall(3.5f, () =>
        {
            Mask.gameObject.SetActive(true);
            PauseButton.gameObject.SetActive(true);
            EndlessInfoText.gameObject.SetActive(false);
        });
    }

    private void OnPauseButton()
    {
        GameServices.GetEventManager().SendUI("pause");
        GameServices.GetAudio().PlayEffect("UI_TAP");
        _menuManager.PresentMenu(MenuType.Pause);
    }

    private void OnBoosterStarButton()
    {
        // Analytics
        GameServices.GetEventManager().SendUI("currency_booster");

        // Deduct HEAD_START_COST
        Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value - GameConfig.HEAD_START_COST);
        // Records the spend and the head-start kind in the game state, next to the analytics event
        // sent below.
        Pools.core.gameState.data.starSpent = GameConfig.HEAD_START_COST;
        Pools.core.gameState.data.headStart = "currency";
        GameServices.GetEventManager().SendEconomy("spend", GameConfig.HEAD_START_COST, "booster");

        // Hide button
        GameServices.GetAudio().PlayEffect("UI_TAP");
        BoosterStarButton.gameObject.SetActive(false);
        // Hands the booster to the core pool as an entity carrying GameConfig.ITERATION_COUNT.
        Pools.core.CreateEntity().AddStartBooster(GameConfig.ITERATION_COUNT);

    }

    private void OnBoosterRewardedButton()
    {
        RewardedVideoManager rewardedManager = GameServices.GetRewardedVideoManager();
        if (rewardedManager.isVideoAvailable)
        {
            // Hides the button before the video, and grants the booster only in the completion
            // callback.
            BoosterRewardedButton.gameObject.SetActive(false);
            GameServices.GetAudio().PlayEffect("UI_TAP");
            rewardedManager.ShowVideo(() =>
            {
                GameServices.GetEventManager().SendUI("rewarded_booster");
                // Marks this head start as "rewarded", where the paid path marks it as "currency".
                Pools.core.gameState.data.headStart = "rewarded";
                Pools.core.CreateEntity().AddStartBooster(GameConfig.ITERATION_COUNT);
            });
        }
        else
        {
            Debug.Log("no video available");
        }
    }
    private void StarExplosionAnimation()
    {
        float yValueStart = 50;
        float yValueEnd = 630;
        float animDuration = 0.6f;

        // The star starts at the distance label's world position. The later moves then run in
        // local coordinates under this menu.
        var startPos = DistanceText.transform.position;

        // Each call takes its own pooled star, so overlapping gains animate independently and each
        // star is returned after its flight.
        GameObject star = ObjectPool.GetInstance().GetObject("star");
        star.transform.SetParent(transform);
        star.transform.localScale = Vector3.one;
        star.transform.position = startPos;
        star.gameObject.SetActive(true);

        // Grows to twice its size over the first 0.3 seconds and shrinks back over the next 0.3,
        // while spinning a full turn across the whole 0.6 seconds.
        LeanTween.scale(star.GetComponent<RectTransform>(), Vector3.one * 2, animDuration / 2).setEase(LeanTweenType.easeOutSine).setOnComplete(() => {
            LeanTween.scale(star.GetComponent<RectTransform>(), Vector3.one, animDuration / 2).setEase(LeanTweenType.easeInSine);
        });

        LeanTween.value(star, (float value) =>
        {
            star.transform.localEulerAngles = new Vector3(0, 0, value);
        }, 0, 360, animDuration);

        // The first leg ends halfway up: 50 + (630 - 50) / 2 = 340, at x -455. The second leg
        // finishes at (-480, 630).
        LeanTween.moveLocal(star, new Vector3(-455, yValueStart + (yValueEnd - yValueStart) / 2, 0), (animDuration / 2)).setOnComplete(() =>
        {
            LeanTween.moveLocal(star, new Vector3(-480, yValueEnd, 0), (animDuration / 2)).setOnComplete(() =>
            {
                LeanTween.delayedCall(0.1f, () =>
                {
                    ObjectPool.GetInstance().ReturnObject(star, "star");
                });
                StarAnimation.gameObject.SetActive(true);
                GameServices.GetAudio().PlayEffect("STAR_GAINED");
                // The particle effect is turned off after its system's duration.
                LeanTween.delayedCall(StarAnimation.GetComponent<ParticleSystem>().duration, () =>
                {
                    StarAnimation.gameObject.SetActive(false);
                });
            });
        });
    }


    override internal void OnMenuWillAppear()
    {
        // Seeds the star label before the star subscription exists, so OnStarChanged can parse it.
        StarText.text = Pools.ui.star.value.ToString();
        base.OnMenuWillAppear();
        // Subscribe for changes
        Pools.ui.GetGroup(UiMatcher.Score).OnEntityAdded += OnScoreChanged;
        Pools.ui.GetGroup(UiMatcher.HighScore).OnEntityAdded += OnHighScoreChanged;
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded += OnStarChanged;
        Pools.ui.GetGroup(Matcher.AllOf(UiMatcher.TriggerLastCall)).OnEntityAdded += LastCallTriggered;


        // Set inital values
        ScoreText.text = Pools.ui.score.value.ToString();
        HighScoreText.text = Pools.ui.highScore.value.ToString();
        StarText.text = Pools.ui.star.value.ToString();
    }

    override internal void OnMenuDidAppear()
    {
        // A stored high score of 0 marks the flag as already triggered, so the first score does
        // not fire the new-high-score effects.
        if(Pools.ui.highScore.value == 0)
        {
            Pools.core.gameState.data.highscoreTriggered = true;
        }

        /* UI: Set to visible if player just started game session; hide again otherwise */
        RewardedVideoManager rewardedManager = GameServices.GetRewardedVideoManager();
        // A score of 0 counts as the start of a run; any other score hides both boosters.
        if (Pools.ui.score.value == 0)
        {
            // The star booster takes priority, but it needs stars strictly above the cost and the
            // tutorial flag set. With stars equal to the cost, only the rewarded booster can be
            // offered.
            if(Pools.ui.star.value > GameConfig.HEAD_START_COST && GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false))
            {
                BoosterStarButton.gameObject.SetActive(true);
                BoosterRewardedButton.gameObject.SetActive(false);
            } else if (rewardedManager.isVideoAvailable && GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false))
            {
                BoosterStarButton.gameObject.SetActive(false);
                BoosterRewardedButton.gameObject.SetActive(true);
            } else
            {
                BoosterStarButton.gameObject.SetActive(false);
                BoosterRewardedButton.gameObject.SetActive(false);
            }

        }
        else
        {
            BoosterStarButton.gameObject.SetActive(false);
            BoosterRewardedButton.gameObject.SetActive(false);
        }
        base.OnMenuDidAppear();
    }

    override internal void Present(Action onComplete)
    {
        // Completes at once, with no presentation animation.
        onComplete();
    }

    override internal void OnMenuWillDisappear()
    {
        base.OnMenuWillDisappear();
        // Unsubscribe for changes
        Pools.ui.GetGroup(UiMatcher.Score).OnEntityAdded -= OnScoreChanged;
        Pools.ui.GetGroup(UiMatcher.HighScore).OnEntityAdded -= OnHighScoreChanged;
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded -= OnStarChanged;
        Pools.ui.GetGroup(Matcher.AllOf(UiMatcher.TriggerLastCall)).OnEntityAdded -= LastCallTriggered;

        // Clears floating texts so none remain while the overlay is hidden.
        FloatingTextManager.ClearTexts();
    }

    override internal void OnMenuDidDisappear()
    {
        base.OnMenuDidDisappear();
    }

    override internal bool HandleBackButton()
    {
        // The back button pauses the game instead of leaving it.
        OnPauseButton();
        return true;
    }

    void Awake()
    {
        PauseButton.onClick.AddListener(OnPauseButton);
        BoosterStarButton.onClick.AddListener(OnBoosterStarButton);
        BoosterRewardedButton.onClick.AddListener(OnBoosterRewardedButton);
    }

    void OnDestroy()
    {
        PauseButton.onClick.RemoveListener(OnPauseButton);
        BoosterStarButton.onClick.RemoveListener(OnBoosterStarButton);
        BoosterRewardedButton.onClick.RemoveListener(OnBoosterRewardedButton);
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            GameStateData data;
            try
            {
                // Reading the game state can throw when no state is available. Any exception is
                // treated as having no data.
                data = Pools.core.gameState.data;
            } catch
            {
                data = null;
            }
            
            // Only open pause menu when last call has not been triggered and level has started
            if (data != null && !data.lastCallTriggered && data.blocksDestroyed != 0)
            {
                _menuManager.PresentMenu(MenuType.Pause);
            }
        }
    }

}
