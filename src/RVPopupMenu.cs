/*
 * Runs the popup offered at the end of an endless game, where the player either watches a rewarded
 * video to restart the same endless mode or declines and ends the run. Declining, whether by the
 * close or no button or because no video is ready, marks the last call as triggered, deletes the
 * saved game and fades the camera to grayscale. Three seconds later it turns the screen black, and
 * half a second after that it reports game over and renders three share images. Accepting tears
 * the current game down and restarts it once the video finishes. Time is frozen while the popup is
 * shown and resumed when it leaves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MenuSystem;
using Entitas;
using BrataRen.Framework.Bridge;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;

public class RVPopupMenu : Menu {
    public Button CloseButton, YesButton, NoButton;
    public RVPopupMenu() { }

    void Start() {
        // Close and No share OnClose; OnDestroy removes these same delegates.
        CloseButton.onClick.AddListener(OnClose);
        YesButton.onClick.AddListener(OnRewardedVideoClick);
        NoButton.onClick.AddListener(OnClose);
    }

    void OnDestroy() {
        CloseButton.onClick.RemoveListener(OnClose);
        YesButton.onClick.RemoveListener(OnRewardedVideoClick);
        NoButton.onClick.RemoveListener(OnClose);
    }

    private void OnClose() {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1, 1, false);
        _menuManager.Pop();
        // The game-over entity is looked up before any state changes and destroyed only at the end
        // of this method, after the delayed calls are scheduled.
        Entity gameOverEntity = Pools.core.GetGroup(CoreMatcher.GameOver).GetSingleEntity();
        Pools.ui.CreateEntity().IsTriggerLastCall(true);
        Pools.core.gameStateEntity.gameState.data.lastCallTriggered = true;
        GameServices.GetSaveGameManager().DeleteSavedGame(Pools.ui.endlessInfo.type);
        
        Camera.main.backgroundColor = Color.white;
        // Tweens a value from 0 to 1 over 0.4 seconds on the game-mode object, and each step sets
        // the grayscale effectAmount through ChangeCameraColor.
        LeanTween.value(Main.GetInstance().GetGameModeGameObject(), ChangeCameraColor, 0, 1f, 0.4f);
        // The 3 second and 3.5 second delays make the blackout come before the game-over report
        // and share rendering.
        Util.DelayedCall(3, () => {
            Camera.main.GetComponent<Grayscale>().TriggerBlack();
        });
        Util.DelayedCall(3.5f, () => {
            GameServices.GetEventManager().SendEndlessGameOver(false);
            Main.GetInstance().EndlessGameOver();
            // Init receives 1, 2 and 3 for the three images, and each texture is published with
            // shareIndex 0, 1 or 2 once it has rendered.
            ShareScreenManager shareScreenManager = ShareScreenManager.Init(Pools.ui.score.value, 1);
            shareScreenManager.RenderImageWrapper((Texture2D texture) => {
                EventBridge<GameEvent>.PublishEvent(GameEvent.SHARE_SCREEN, new Dictionary<string, object> { { "texture", texture }, { "shareIndex", 0 } });
            });
            ShareScreenManager shareScreenManager1 = ShareScreenManager.Init(Pools.ui.score.value, 2);
            shareScreenManager1.RenderImageWrapper((Texture2D texture) => {
                EventBridge<GameEvent>.PublishEvent(GameEvent.SHARE_SCREEN, new Dictionary<string, object> { { "texture", texture }, { "shareIndex", 1 } });
            });
            ShareScreenManager shareScreenManager2 = ShareScreenManager.Init(Pools.ui.score.value, 3);
            shareScreenManager2.RenderImageWrapper((Texture2D texture) => {
                EventBridge<GameEvent>.PublishEvent(GameEvent.SHARE_SCREEN, new Dictionary<string, object> { { "texture", texture }, { "shareIndex", 2 } });
            });
        });
        Pools.core.DestroyEntity(gameOverEntity);
    }

    void OnRewardedVideoClick() {
        // Stays disabled for the rest of the showing; OnMenuDidDisappear sets it back to true.
        YesButton.interactable = false;
        GameServices.GetAudio().PlayEffect("REWARDED_BUTTON", 1, 1, false);
        RewardedVideoManager rewardManager = GameServices.GetRewardedVideoManager();
        if (rewardManager.isVideoAvailable) {
            Main.GetInstance().GetGameModeGameObject().GetComponent<SaveGameController>().SetRewardUsedGameIndex();
            // The endless type is captured before DestroyEndlessGame so the video callback
            // restarts the same mode.
            EndlessType endlessType = Pools.ui.endlessInfo.type;

            Main.GetInstance().DestroyEndlessGame(true);
            Main.GetInstance().SetIsRewardLoad(true);
            // The video is shown one frame after the teardown and reward-load flag are set.
            Util.FrameDelayedCall(1, () => {
                rewardManager.ShowVideo(() => {
                    // Restores the time scale that OnMenuDidAppear set to 0.
                    Time.timeScale = 1;
                    // For SPEED the game starts before the menu is popped; for every other type
                    // the menu is popped first.
                    if (endlessType.Equals(EndlessType.SPEED)) {
                        Main.GetInstance().StartEndlessGame(endlessType);
                        GameServices.GetAudio().PlayEffect("PLAY", 1, 1, false);
                        _menuManager.Pop();
                    } else {
                        _menuManager.Pop();
                        Main.GetInstance().StartEndlessGame(endlessType);
                        GameServices.GetAudio().PlayEffect("PLAY", 1, 1, false);
                    }
                });
            });
        } else {
            Debug.Log("No RV to show");
            // With no video available, this falls back to the same path as declining.
            OnClose();
        }
    }

    /// <summary>
    /// Tween callback; val runs from 0 to 1.
    /// </summary>
    void ChangeCameraColor(float val) {
        Camera.main.GetComponent<Grayscale>().effectAmount = val;
    }

    internal override void OnMenuWillAppear() {
        base.OnMenuWillAppear();
    }

    internal override void OnMenuWillDisappear() {
        base.OnMenuWillDisappear();
    }

    internal override void OnMenuDidAppear() {
        base.OnMenuDidAppear();
        // Yes is enabled only if a video is ready at the moment the menu appears.
        YesButton.interactable = GameServices.GetRewardedVideoManager().isVideoAvailable;
        Time.timeScale = 0;
    }

    internal override void OnMenuDidDisappear() {
        base.OnMenuDidDisappear();
        YesButton.interactable = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Completes at once, with no transition.
    /// </summary>
    internal override void Present(Action onComplete) {
        onComplete();
    }
}
