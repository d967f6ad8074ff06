/*
 * Drives the in-game speed-mode HUD. It shows score, high score and stars from the ui pool, and
 * fills a time bar with a moving wave marker from the core pool's speedMode remaining and maximum
 * seconds. Handlers for score, high score, star, last-call and explosion groups are attached in
 * OnMenuWillAppear and detached in OnMenuWillDisappear, so they only fire while the menu is shown.
 * Head-start booster buttons are offered only at score zero. On appearing with speed mode active,
 * it freezes time and runs a three-second real-time countdown before play resumes.
 */
using System;
using System.Collections;
using Entitas;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class InGameSpeedMenu : MenuSystem.Menu
{
    public Text ScoreText;
    public Text HighScoreText;
    public Text StarText;
    public Text DistanceText;
    public Text EndlessInfoText;
    public Text EndlessHighScoreInfoText;
    public Button PauseButton;
    public GameObject StarAnimation;
    public Button BoosterStarButton;
    public Button BoosterRewardedButton;
    public GameObject SpeedModePauseMenu;
    public Text PauseCounterText;
    public Image TimeBarImage;
    public Image WaveImage;
    public Image animationImage;
    public GameObject FinishParticleSystem;
    
    private Coroutine lastRoutine;
    /// <summary>
    /// Starting value only; OnMenuWillAppear replaces it with the time bar's actual rect height
    /// before Update first uses it.
    /// </summary>
    private float timeBarHeight = 570f;
    /// <summary>
    /// True while the star refill tween runs, which stops Update from overwriting the bar with the
    /// per-frame time values.
    /// </summary>
    private bool IsAnimated;

    void Update()
    {
        if (!IsAnimated)
            TimeControl();
    }

    private void TimeControl()
    {
        if (Pools.core.hasSpeedMode)
        {
            var speedModeComponent = Pools.core.speedMode;
            var remainingTime = speedModeComponent.remainingTime;
            var maxSec = speedModeComponent.maxSecond;
            // Fill is the elapsed fraction of the time. For example, remaining 15 with max 60
            // gives fill 0.75.
            TimeBarImage.gameObject.GetComponent<Image>().fillAmount = 1 - (remainingTime/maxSec);
            // Wave y runs from -h/2 (no time left) to +h/2 (full time). With remaining 15, max 60
            // and h 570, y = 0.25*570 - 285 = -142.5.
            WaveImage.rectTransform.localPosition = new Vector3(0f, ((remainingTime/maxSec)*timeBarHeight) - (timeBarHeight / 2), 0);
        }
    }

    void OnPieceExplosion(Group group, Entity entity, int index, IComponent component)
    {
        // An explosion entity appearing means play has begun, so any head-start offer still
        // visible is withdrawn.
        if (BoosterStarButton.gameObject.activeInHierarchy || BoosterRewardedButton.gameObject.activeInHierarchy)
        {
            BoosterStarButton.gameObject.SetActive(false);
            BoosterRewardedButton.gameObject.SetActive(false);
        }
    }
    
    void OnScoreChanged(Group group, Entity entity, int index, IComponent component)
    {
        ScoreText.text = entity.score.value + string.Empty;
    }

    void OnHighScoreChanged(Group group, Entity entity, int index, IComponent component)
    {
        var highScore = entity.highScore.value;
        HighScoreText.text = highScore + string.Empty;
        // The sound and the one-second banner play once per game. OnMenuDidAppear presets the flag
        // to true when the stored high score is 0, so a first game gets no celebration.
        if (!Pools.core.gameState.data.highscoreTriggered)
        { 
            GameServices.GetAudio().PlayEffect("NEW_HIGHSCORE");
            Pools.core.gameState.data.highscoreTriggered = true;

            EndlessHighScoreInfoText.gameObject.SetActive(true);
            LeanTween.delayedCall(1f, () => { EndlessHighScoreInfoText.gameObject.SetActive(false); });
        }
    }

    void OnStarChanged(Group group, Entity entity, int index, IComponent component)
    {
        StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);
        var speedModeComponent = Pools.core.speedMode;
        // A star gain plays the refill animation only when lastCheckPoint is not 1; the star text
        // is updated either way.
        if (Pools.core.speedMode.lastCheckPoint != 1)
        {
            float AnimatedTime = 0.75f;
            IsAnimated = true;
            var remainingTime = speedModeComponent.remainingTime;
            var maxSec = speedModeComponent.maxSecond;
            WaveImage.gameObject.SetActive(false);
            // Grows animationImage from 0 to the fraction (remaining - 0.75)/max over 0.75 s. With
            // remaining 30 and max 60, the target is 29.25/60 = 0.4875, about 278 units of a 570
            // bar. The wave stays hidden and TimeControl stays paused until completion.
            LeanTween.value(gameObject, ChangeAnimationImageSize, 0f, (remainingTime - AnimatedTime)/maxSec, AnimatedTime).setOnComplete(() =>
            {
                // Collapses the overlay, hands the bar back to TimeControl and shows the finish
                // particles for 0.9 s.
                animationImage.rectTransform.sizeDelta = Vector3.zero;
                IsAnimated = false;
                FinishParticleSystem.gameObject.SetActive(true);
                WaveImage.gameObject.SetActive(true);
                LeanTween.delayedCall(0.9f, () => { FinishParticleSystem.gameObject.SetActive(false); });
            });
        }
    }

    /// <summary>
    /// val is a fill fraction. The wave formula uses 1 - val, which equals remaining/max in
    /// TimeControl, so both place the marker identically.
    /// </summary>
    private void ChangeFillAmount(float val)
    {
        TimeBarImage.fillAmount = val;
        WaveImage.rectTransform.localPosition = new Vector3(0f,((1-val)*timeBarHeight) - (timeBarHeight / 2),0);
    }
    
    private void ChangeAnimationImageSize(float val)
    {
        // Width stays 155 while the height follows the tweened fraction of the bar height.
        animationImage.rectTransform.sizeDelta = new Vector3(155f, val * timeBarHeight);
    }

    private void OnPauseButton()
    {
        GameServices.GetEventManager().SendUI("pause");
        GameServices.GetAudio().PlayEffect("UI_TAP");
        _menuManager.PresentMenu(MenuType.Pause);
    }

    private void OnBoosterStarButton()
    {
        GameServices.GetEventManager().SendUI("currency_booster");

        // Stars are deducted by replacing the star component. The button is only shown when stars
        // strictly exceed HEAD_START_COST.
        Pools.ui.starEntity.ReplaceStar(Pools.ui.star.value - GameConfig.HEAD_START_COST);
        Pools.core.gameState.data.starSpent = GameConfig.HEAD_START_COST;
        Pools.core.gameState.data.headStart = "currency";

        GameServices.GetEventManager().SendEconomy("spend", GameConfig.HEAD_START_COST, "booster");
        
        GameServices.GetAudio().PlayEffect("UI_TAP");

        BoosterStarButton.gameObject.SetActive(false);

        // The head start is requested by creating a core entity carrying StartBooster with the
        // iteration count.
        var startEntity = Pools.core.CreateEntity();
        startEntity.AddStartBooster(GameConfig.ITERATION_COUNT);
    }

    private void OnBoosterRewardedButton()
    {
        var rewardedVideoService = GameServices.GetRewardedVideoManager();
        // The button is hidden before the video plays, and the head start is granted only inside
        // the completion callback. With no video available, the button stays visible and only a
        // log line is written.
        if (rewardedVideoService.isVideoAvailable)
        {
            BoosterRewardedButton.gameObject.SetActive(false);
            GameServices.GetAudio().PlayEffect("UI_TAP");
            rewardedVideoService.ShowVideo( () =>
            {
                GameServices.GetEventManager().SendUI("rewarded_booster");
                
                Pools.core.gameState.data.headStart = "rewarded";
                
                var startEntity = Pools.core.CreateEntity();
                startEntity.AddStartBooster(GameConfig.ITERATION_COUNT);
            });
        }
        else
        {
            Debug.Log("no video available");
        }
    }

    private void LastCallTriggered(Group group, Entity entity, int index, IComponent component)
    {
        PauseButton.gameObject.SetActive(false);
        EndlessInfoText.gameObject.SetActive(true);

        // A negative remaining time separates running out of time from ending another way.
        if (Pools.core.speedMode.remainingTime < 0)
        {
            EndlessInfoText.text = "Time's Up!";
        }
        else
        {
            EndlessInfoText.text = "Game Over!";
        }
        
        // The end sound plays at 1 s. At 1.5 s the banner is hidden and the pause button returns.
        LeanTween.delayedCall(1f, () => { GameServices.GetAudio().PlayEffect("END"); });
        LeanTween.delayedCall(1.5f, () =>
        {
            PauseButton.gameObject.SetActive(true);
            EndlessInfoText.gameObject.SetActive(false);
        });
    }
    
        /// <summary>
        /// Time.timeScale is 0 here, so elapsed time is measured with realtimeSinceStartup.
        /// Yielding null resumes the coroutine each frame regardless of timeScale.
        /// </summary>
        private IEnumerator OnContinue()
        {

            SpeedModePauseMenu.gameObject.SetActive(true);

            Time.timeScale = 0;

            var start = Time.realtimeSinceStartup;
            while ( Time.realtimeSinceStartup < start+3 )
            {
                // Shows (int)(3.9 - elapsed). Elapsed 0 shows 3, 0.95 shows 2, 1.95 shows 1, and
                // 2.95 shows 0 for the final tenth of a second.
                PauseCounterText.text = ((int) (3.9f - (Time.realtimeSinceStartup - start))).ToString();
                yield return null;
            }
            
            // OnMenuWillDisappear also restores timeScale, covering a countdown stopped before
            // reaching this line.
            Time.timeScale = 1;

            SpeedModePauseMenu.gameObject.SetActive(false);
        }

        internal override void OnMenuWillAppear()
        {            
            StarText.text = Pools.ui.star.value.ToString();
            
            base.OnMenuWillAppear();
            // Every += here needs its matching -= in OnMenuWillDisappear, otherwise repeated
            // appearances stack duplicate handlers.
            Pools.ui.GetGroup(UiMatcher.Score).OnEntityAdded += OnScoreChanged;
            Pools.ui.GetGroup(UiMatcher.HighScore).OnEntityAdded += OnHighScoreChanged;
            Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded += OnStarChanged;
            Pools.ui.GetGroup(Matcher.AllOf(UiMatcher.TriggerLastCall)).OnEntityAdded += LastCallTriggered;
            Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded += OnPieceExplosion;

            WaveImage.gameObject.SetActive(true);
            // Read before the first Update so both the bar formula and the animation use the real
            // height.
            timeBarHeight = TimeBarImage.rectTransform.sizeDelta.y;
            ScoreText.text = Pools.ui.score.value + string.Empty;
            HighScoreText.text = Pools.ui.highScore.value + string.Empty;
            StarText.text = Pools.ui.star.value.ToString();
        }

        internal override void OnMenuDidAppear()
        {
            base.OnMenuDidAppear();
           
            // With no stored high score, the high-score celebration is suppressed for this game.
            if (Pools.ui.highScore.value == 0)
            {
                Pools.core.gameState.data.highscoreTriggered = true;   
            }
            
            var rewardedVideoService = GameServices.GetRewardedVideoManager();
            // Boosters are offered only before scoring, and both require the tutorial flag. The
            // paid star booster takes precedence over the video booster.
            if (Pools.ui.score.value == 0)
            {
                if ((Pools.ui.star.value > GameConfig.HEAD_START_COST) && GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY))
                {
                    BoosterStarButton.gameObject.SetActive(true);
                    BoosterRewardedButton.gameObject.SetActive(false);
                } else if (rewardedVideoService.isVideoAvailable && GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY))
                {
                    BoosterStarButton.gameObject.SetActive(false);
                    BoosterRewardedButton.gameObject.SetActive(true);
                }
                else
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

            if (Pools.core.gameState.data.isSpeedModeActive)
            {
                // Places the camera relative to the current score, measured down from START_POINT.
                Camera.main.transform.position =
                    new Vector3(0f, GameConfig.START_POINT - Pools.ui.score.value - 1, -10);

                if (presentedMenu as RVPopupMenu)
                {
                    _menuManager.Pop();
                }

                // The countdown starts after a 0.02 s delay. Its handle is kept so
                // OnMenuWillDisappear can stop it.
                LeanTween.delayedCall(0.02f, () => { lastRoutine = StartCoroutine(OnContinue()); });
            }

            WaveImage.gameObject.SetActive(true);
        }
        
    /// <summary>
    /// Completes immediately, with no presentation transition.
    /// </summary>
    internal override void Present(Action onComplete)
    {
        onComplete();
    }

    internal override void OnMenuWillDisappear()
    {
        base.OnMenuWillDisappear();
        Pools.ui.GetGroup(UiMatcher.Score).OnEntityAdded -= OnScoreChanged;
        Pools.ui.GetGroup(UiMatcher.HighScore).OnEntityAdded -= OnHighScoreChanged;
        Pools.ui.GetGroup(UiMatcher.Star).OnEntityAdded -= OnStarChanged;
        Pools.ui.GetGroup(Matcher.AllOf(UiMatcher.TriggerLastCall)).OnEntityAdded -= LastCallTriggered;
        Pools.core.GetGroup(CoreMatcher.Explosion).OnEntityAdded -= OnPieceExplosion;
        Time.timeScale = 1;
        SpeedModePauseMenu.gameObject.SetActive(false);
        // Stops an unfinished countdown so it cannot later reset timeScale or toggle the pause
        // overlay after the menu has gone.
        if (lastRoutine != null)
        {
            StopCoroutine(lastRoutine);
            lastRoutine = null;
        }
    }

    internal override void OnMenuDidDisappear()
    {
        FloatingTextManager.ClearTexts();
        WaveImage.gameObject.SetActive(false);
        base.OnMenuDidDisappear();
    }

    internal override bool HandleBackButton()
    {
        // The back button behaves exactly like the pause button, and true is returned afterwards.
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
        // The pause menu is forced when the app is backgrounded, but only mid-game: the last call
        // must not have been triggered yet and at least one block must have been destroyed.
        if (isPaused && !Pools.core.gameState.data.lastCallTriggered && Pools.core.gameState.data.blocksDestroyed != 0)
        {
            _menuManager.PresentMenu(MenuType.Pause);
        }
    }
    
}
