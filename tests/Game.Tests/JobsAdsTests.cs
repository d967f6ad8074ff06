using System;
using System.Linq;
using System.Reflection;
using BrataRen.Framework.Services.Advertising;
using Entitas;
using MenuSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 13 (rewarded video for stars) and 17 (interstitials), played from the host's commands.
/// </summary>
[Collection("Engine")]
public class JobsAdsTests
{
    /// <summary>
    /// What the SDK sends when the player closes a rewarded video before its end: closed, with no reward.
    /// </summary>
    private static void CloseVideoEarly()
    {
        Action<string> closed = (Action<string>)typeof(MoPubManager).GetField("onRewardedVideoClosedEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        closed("YOUR_ANDROID_REWARDED_VIDEO_AD_UNIT_ID");
    }

    [Fact]
    public void MainMenuVideoGivesThirtyStarsAndPlaysTheStarAnimation()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // A video closed before its end gives no multiplier; the next one is loaded when the menu appears again.
            CloseVideoEarly();
            Assert.False(GameServices.GetRewardedVideoManager().hasActiveRerward);
            game.Click("SettingsButton");
            game.Key(KeyCode.Escape);

            // The video loads after the menu appeared; the button shows when the menu appears again.
            game.Click("SettingsButton");
            game.Key(KeyCode.Escape);
            game.Click("RewardedVideoButton");
            Animator animator = Main.GetInstance().menuManager.activeMenu.GetComponent<Animator>();
            Assert.Equal("RewardedVideoStarMain", animator.currentState);

            game.Wait(2);
            Assert.Equal(GameConfig.REWARDED_BONUS, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
            Assert.Contains("text StarText: \"30\"", game.Screen());
            Assert.DoesNotContain("RewardedVideoButton", game.Screen());
            Assert.Equal("IdleMain", animator.currentState);
        }
    }

    [Fact]
    public void AdListenersMayRemoveOrQueueThemselvesAgainWhileTheirEventFires()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            MoPubAdvertising ads = (MoPubAdvertising)GameServices.GetAdvertising();
            int removing = 0, after = 0, once = 0;
            Action<AdEvent, AdEventData> removesItself = null;
            removesItself = (adEvent, data) => { removing++; ads.RemoveListener(AdEvent.REWARDED_DISMISSED, removesItself); };
            Action<AdEvent, AdEventData<AdUnitType>> queuesItselfAgain = null;
            queuesItselfAgain = (adEvent, data) => { if (++once < 3) ads.AddListener(AdEvent.REWARDED_DISMISSED, queuesItselfAgain, true); };
            ads.AddListener(AdEvent.REWARDED_DISMISSED, removesItself);
            ads.AddListener(AdEvent.REWARDED_DISMISSED, (adEvent, data) => after++);
            ads.AddListener(AdEvent.REWARDED_DISMISSED, queuesItselfAgain, true);

            game.Click("SettingsButton");
            game.Key(KeyCode.Escape);
            game.Click("RewardedVideoButton");
            game.Wait(2);

            Assert.Equal(new[] { 1, 1, 1 }, new[] { removing, after, once });
            Assert.Equal(GameConfig.REWARDED_BONUS, Pools.ui.star.value);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void FiveLostSpeedGamesShowOneInterstitialAndEndScreenVideoGivesStars()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // A player who has done the tutorial gets the mode selector; speed games end when the time is up.
            GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true, true);
            game.Restart();
            int shown = 0;
            GameServices.GetAdvertising().AddListener(AdEvent.INTERSTITIAL_SHOWN, (adEvent, data) => shown++);
            game.Click("buttons2");
            game.Click("PlayButton");
            for (int played = 1; played <= GameConfig.numberOfLoseThreshold; played++)
            {
                if (played > 1)
                {
                    game.Click("RestartButton");
                }
                // The first explosion starts the clock; the highest clickable piece is in reach.
                Entity piece = Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities()
                    .Where(e => e.isClickable).OrderByDescending(e => e.view.transform.position.y).First();
                game.Tap(piece.view.transform.position.x, piece.view.transform.position.y);
                Assert.True(game.Commands.WaitForMenu(MenuType.EndlessGameOver, 30), game.Screen());
                game.Wait(0.1f);
                Assert.Equal(played < GameConfig.numberOfLoseThreshold ? 0 : 1, shown);
            }

            int stars = Pools.ui.star.value;
            game.Click("RewardedVideoButton");
            game.Wait(2);
            Assert.Equal(stars + GameConfig.REWARDED_BONUS, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
            Assert.Contains("text StarText: \"" + (stars + GameConfig.REWARDED_BONUS) + "\"", game.Screen());
        }
    }
}
