using System.Linq;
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
    [Fact]
    public void MainMenuVideoGivesThirtyStarsAndPlaysTheStarAnimation()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // The video loads after the first menu appeared; the button shows when the menu appears again.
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
