/*
 * Plays endless and speed runs through a GameHarness: the tutorial taps, the head start, pause and
 * resume, saving a run on Home and restoring it, the one continue after a lost speed game, and the
 * end screen's buttons. The private helpers at the end do the playing. StartAfterTutorial seeds
 * the DB with a finished tutorial and a star count, then restarts so the game loads them. Tap and
 * DigTo explode pieces by tapping their world positions, and WaitUntilTargetRests polls until the
 * target is still. CrossBorder and PlayToEndScreen place the target in the right border zone to
 * end the run. Each helper waits in game time after acting, so the assertions read state after
 * explosions and falls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using MenuSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 3 (endless game), 5 (head start), 6 (pause), 7 (resume), 8 (continue) and 9 (end screen), played from the host's
/// commands.
/// </summary>
[Collection("Engine")]
public class JobsEndlessTests
{
    [Fact]
    public void EndlessGameRunsTutorialTapsDepthStarsAndEndsWhenTheTargetCrossesTheBorder()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // A fresh data folder has no tutorial flag, so Play starts the tutorial with its hand
            // shown.
            game.Click("PlayButton");
            game.Wait(1);
            // The level is drawn from INITIAL_LEVEL up to MAX_LEVEL - 1.
            Assert.InRange(Pools.core.gameState.data.level, GameConfig.INITIAL_LEVEL, GameConfig.MAX_LEVEL - 1);
            Assert.NotEmpty(Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities());
            Assert.Contains("TutorialHand", game.Screen());

            // The tutorial: a locked piece does not explode; of the tutorial pieces only the current step's is clickable.
            Entity locked = Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities().First(e => !e.isClickable && !e.isTarget);
            // A piece that is neither clickable nor the target must survive a tap.
            Tap(game, locked);
            Assert.True(Pools.core.HasEntity(locked));
            // At each step only that step's tutorial piece is clickable, and the flag stays
            // unsaved until the end. Each exploded piece scores 5, so step 3 gives a score of 15
            // and 3 blocks destroyed.
            for (int step = 1; step <= GameConfig.NUMBER_OF_TUTORIAL_STEPS; step++)
            {
                Entity[] tutorialPieces = Pools.core.GetGroup(CoreMatcher.TutorialPiece).GetEntities();
                Assert.All(tutorialPieces, e => Assert.Equal(e.tutorialPiece.step == step, e.isClickable));
                Assert.False(GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false));
                Entity piece = tutorialPieces.First(e => e.tutorialPiece.step == step);
                Tap(game, piece);
                Assert.False(Pools.core.HasEntity(piece));
                Assert.Equal(step * 5, Pools.ui.score.value);
                Assert.Equal(step, Pools.core.gameState.data.blocksDestroyed);
            }
            // The last step unlocks every piece.
            Assert.All(Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities().Where(e => !e.isTarget), e => Assert.True(e.isClickable));
            // Only after the last step is the tutorial flag saved.
            Assert.True(GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false));

            // Digging 12 units below START_POINT earns the first depth star, as the star count of
            // 1 below shows.
            DigTo(game, GameConfig.START_POINT - 12);
            // Read at rest: the camera follows the falling target a frame behind.
            WaitUntilTargetRests(game);
            Transform target = Pools.core.targetEntity.view.transform;
            // At rest, the camera sits CAMERA_TRACKING_POINT below the target, within 0.2 either
            // way.
            Assert.InRange(Camera.main.transform.position.y, target.position.y - GameConfig.CAMERA_TRACKING_POINT - 0.2f,
                target.position.y - GameConfig.CAMERA_TRACKING_POINT + 0.2f);
            Assert.Equal(1, Pools.ui.star.value);
            int score = Pools.ui.score.value;
            Assert.Contains("text ScoreText: \"" + score + "\"", game.Screen());

            // Crossing the border ends the run. The score becomes the high score, the star is
            // saved, and no NORMAL run is left to resume.
            CrossBorder(game);
            Assert.True(game.Commands.WaitForMenu(MenuType.EndlessGameOver, 5), game.Screen());
            Assert.Equal(score, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));
            Assert.Equal(1, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
            Assert.Null(GameServices.GetSaveGameManager().LoadGame(EndlessType.NORMAL));
            Assert.Contains("text HighScoreText: \"" + score + "\"", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void HeadStartBoughtWithStarsClearsTheBandsUnderTheFallingTarget()
    {
        // The player has 60 stars, and the star button is offered.
        using (GameHarness game = StartAfterTutorial(60))
        {
            game.Click("PlayButton");
            Assert.Contains("button BoosterStarButton", game.Screen());

            game.Click("BoosterStarButton");
            game.Wait(3);

            // The stars drop from 60 to 30, and headStart records that stars paid for the head
            // start.
            Assert.Equal(30, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
            Assert.Equal("currency", Pools.core.gameState.data.headStart);
            // The target is more than 20 units below START_POINT after 3 s, which shows the bands
            // were cleared.
            Assert.True(Pools.core.targetEntity.view.transform.position.y < GameConfig.START_POINT - 20);
            Assert.DoesNotContain("BoosterStarButton", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void HeadStartByVideoWhenStarsAreShort()
    {
        // With exactly HEAD_START_COST stars the star button is not shown. The video pays instead
        // and leaves the star count unchanged.
        using (GameHarness game = StartAfterTutorial(GameConfig.HEAD_START_COST))
        {
            game.Click("PlayButton");
            Assert.DoesNotContain("BoosterStarButton", game.Screen());
            game.Click("BoosterRewardedButton");
            game.Wait(3);

            Assert.Equal("rewarded", Pools.core.gameState.data.headStart);
            Assert.Equal(GameConfig.HEAD_START_COST, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
            Assert.True(Pools.core.targetEntity.view.transform.position.y < GameConfig.START_POINT - 20);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void PauseTogglesSoundResumesRestartsAndHomeSavesTheRunForTheNextPlay()
    {
        using (GameHarness game = StartAfterTutorial(0))
        {
            game.Click("PlayButton");
            game.Wait(0.5f);
            // Digging 3 units gives the run a start before it is paused.
            DigTo(game, GameConfig.START_POINT - 3);
            game.Click("PauseButton");
            Assert.Contains("menu: Pause (PauseMenu)", game.Screen());
            // Pause sets timeScale to 0, and Resume sets it back to 1.
            Assert.Equal(0, Time.timeScale);
            // Each SoundButton click flips the SFX setting in the DB, which reads as true by
            // default.
            game.Click("SoundButton");
            Assert.False(GameServices.GetDB().GetBool(SettingsType.SFX, true));
            game.Click("SoundButton");
            Assert.True(GameServices.GetDB().GetBool(SettingsType.SFX, true));
            game.Click("ResumeButton");
            Assert.Contains("menu: InGame (InGameMenu)", game.Screen());
            Assert.Equal(1, Time.timeScale);

            // The app going to the background pauses a started game too.
            game.Commands.Pause(true);
            game.Commands.Pause(false);
            Assert.Contains("menu: Pause (PauseMenu)", game.Screen());
            // Restart from pause begins a new run, with score and destroyed blocks at 0 and a new
            // target.
            game.Click("RestartButton");
            game.Wait(0.5f);
            Assert.Contains("menu: InGame (InGameMenu)", game.Screen());
            Assert.Equal(0, Pools.ui.score.value);
            Assert.Equal(0, Pools.core.gameState.data.blocksDestroyed);
            Assert.Contains("Target0Prefab(Clone)", game.Screen());

            // Home saves the run as it stands once paused; the target rests, so it stays where it was saved after resuming.
            DigTo(game, GameConfig.START_POINT - 3);
            WaitUntilTargetRests(game);
            game.Click("PauseButton");
            // Score, target height and the active pieces are captured while paused, just before
            // Home saves the run.
            int score = Pools.ui.score.value;
            float targetY = Pools.core.targetEntity.view.transform.position.y;
            List<string> pieces = GameHarness.PiecesOf(Main.GetInstance().GetGameModeGameObject());
            game.Click("HomeButton");
            Assert.Contains("menu: Main (MainMenu)", game.Screen());
            // The saved NORMAL run holds the same score.
            Assert.Equal(score, GameServices.GetSaveGameManager().LoadGame(EndlessType.NORMAL).gameState.score);

            game.Click("PlayButton");
            Assert.Equal(score, Pools.ui.score.value);
            // The target height is compared to one decimal place.
            Assert.Equal(targetY, Pools.core.targetEntity.view.transform.position.y, 1);
            // Every piece comes back where it was saved (the position it is made at).
            List<string> restored = Pools.core.GetGroup(Matcher.AllOf(CoreMatcher.Prefab, CoreMatcher.Transform)).GetEntities()
                .Where(e => (e.prefab.name.StartsWith("piece") || e.prefab.name.StartsWith("target")))
                .Select(e => e.prefab.name + " " + GameHarness.Point(e.transform.position.x, e.transform.position.y)).ToList();
            // This guards against the All check passing on an empty list.
            Assert.NotEmpty(pieces);
            Assert.All(pieces, piece => Assert.Contains(piece, restored));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void GameOverOffersOneContinueByVideoFromTheRewardSnapshot()
    {
        using (GameHarness game = StartAfterTutorial(0))
        {
            // buttons2 starts the timed mode.
            game.Click("buttons2");
            game.Click("PlayButton");
            game.Wait(1);
            // Two checkpoints: the second makes the first one's snapshot the continue point.
            for (int i = 0; i < 40 && Pools.ui.star.value < 2; i++)
            {
                // Each pass asks DigTo for one unit below the target's current height. The outer
                // loop stops at two stars or after 40 passes.
                DigTo(game, Pools.core.targetEntity.view.transform.position.y - 1);
            }
            Assert.Equal(2, Pools.ui.star.value);

            // When time runs out the continue offer comes first, not the end screen.
            Assert.True(game.Commands.WaitForMenu(MenuType.RVPopup, 40), game.Screen());
            game.Wait(0.1f);
            // This is where the target stood when the run was lost.
            float lostAt = Pools.core.targetEntity.view.transform.position.y;
            game.Click("YesButton");
            game.Wait(1);

            // The run goes on from checkpoint 1's snapshot: checkpoint 2 is next, and checkpoint 1 does not pay again.
            Assert.Contains("menu: InGameSpeed (InGameSpeedMenu)", game.Screen());
            Assert.Equal(2, Pools.core.speedMode.lastCheckPoint);
            Assert.Equal(2, Pools.ui.star.value);
            Vector3 target = Pools.core.targetEntity.view.transform.position;
            // The snapshot puts the target back at x 0, at least one unit above where it was lost
            // and no higher than START_POINT - 2.
            Assert.Equal(0, target.x);
            Assert.InRange(target.y, lostAt + 1, GameConfig.START_POINT - 2);

            // One continue a run: the next time-up goes straight to the end screen.
            Assert.True(game.Commands.WaitForMenu(MenuType.EndlessGameOver, 40), game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void EndScreenShowsThreeShareImagesSharesAndLeadsToShopChallengesRestartAndHome()
    {
        using (GameHarness game = StartAfterTutorial(0))
        {
            game.Click("PlayButton");
            PlayToEndScreen(game);
            // The active menu is cast to EndScreen to reach its share images. They must be three
            // different textures, each 770 pixels wide.
            EndScreen endScreen = (EndScreen)Main.GetInstance().menuManager.activeMenu;
            Texture2D[] images = endScreen.ShareImages.Select(image => image.sprite.texture).ToArray();
            Assert.Equal(3, images.Distinct().Count());
            Assert.All(images, image => Assert.Equal(770, image.width));

            // Sharing writes share.png into the data folder and logs a startActivity call.
            game.Click("ShareButtons1");
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(game.DataDir, "share.png")));
            Assert.Contains(EngineLoop.LogLines, line => line.Contains("startActivity"));

            // Each route out of the end screen is tried from a new end screen. After Escape,
            // PlayButton starts another run.
            game.Click("SkinShopButton");
            Assert.Contains("menu: SkinShop (SkinShopMenu)", game.Screen());
            game.Key(KeyCode.Escape);
            game.Click("PlayButton");
            PlayToEndScreen(game);
            game.Click("ChallengeButton");
            Assert.Contains("menu: Challenge (ChallengeMenu)", game.Screen());
            game.Key(KeyCode.Escape);
            game.Click("PlayButton");
            PlayToEndScreen(game);

            game.Click("RestartButton");
            Assert.Contains("menu: InGame (InGameMenu)", game.Screen());
            Assert.Equal(0, Pools.ui.score.value);
            PlayToEndScreen(game);
            game.Click("MainMenuButton");
            Assert.Contains("menu: Main (MainMenu)", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    /// <summary>
    /// A player past the tutorial, with that many stars.
    /// </summary>
    private static GameHarness StartAfterTutorial(int stars)
    {
        GameHarness game = GameHarness.StartGame();
        // Both values are written to the DB before Restart, so the reloaded game starts past the
        // tutorial with exactly that many stars.
        GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true, false);
        GameServices.GetDB().SetInt(GameConfig.STAR_KEY, stars, true);
        game.Restart();
        return game;
    }

    private static void PlayToEndScreen(GameHarness game)
    {
        CrossBorder(game);
        Assert.True(game.Commands.WaitForMenu(MenuType.EndlessGameOver, 5), game.Screen());
        // A tenth of a second more lets the end screen finish before its buttons are clicked.
        game.Wait(0.1f);
    }

    private static void Tap(GameHarness game, Entity piece)
    {
        // The tap hits the entity's world position, and the 0.5 s wait lets its explosion play.
        Vector3 position = piece.view.transform.position;
        game.Tap(position.x, position.y);
        game.Wait(0.5f);
    }

    /// <summary>
    /// Taps the clickable piece right under the target until the target is below y.
    /// </summary>
    private static void DigTo(GameHarness game, float y)
    {
        // At most 100 passes are made. Each pass either taps once or waits once, and each is
        // followed by 0.5 s of game time.
        for (int i = 0; i < 100 && Pools.core.targetEntity.view.transform.position.y > y; i++)
        {
            Vector3 target = Pools.core.targetEntity.view.transform.position;
            // A candidate lies below the target and within half its own width of the target's x.
            // The highest such piece is the one the target rests on.
            Entity below = Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities()
                .Where(e => e.view.transform.position.y < target.y && Mathf.Abs(e.view.transform.position.x - target.x) < e.view.transform.localScale.x / 2)
                .OrderByDescending(e => e.view.transform.position.y).FirstOrDefault();
            // If there is no candidate yet, for example while pieces are still falling, the pass
            // waits and counts toward the 100.
            if (below == null)
            {
                game.Wait(0.5f);
                continue;
            }
            // The tap uses the target's x and the piece's y, a point inside that piece.
            game.Tap(target.x, below.view.transform.position.y);
            game.Wait(0.5f);
        }
    }

    /// <summary>
    /// Waits until the target has not moved for 0.2 s (a tap may leave it falling or settling).
    /// </summary>
    private static void WaitUntilTargetRests(GameHarness game)
    {
        // At most 50 checks, or 10 s, are made. If the target never settles this returns anyway,
        // and the caller's assertions decide.
        for (int i = 0; i < 50; i++)
        {
            Vector3 before = Pools.core.targetEntity.view.transform.position;
            game.Wait(0.2f);
            Vector3 after = Pools.core.targetEntity.view.transform.position;
            // The target counts as still when x and y together moved less than 0.001 in 0.2 s.
            if (Mathf.Abs(after.x - before.x) + Mathf.Abs(after.y - before.y) < 0.001f)
            {
                return;
            }
        }
    }

    /// <summary>
    /// The target rolls off the side into the right border zone (the stand-in's boxes do not roll, so it is put there).
    /// </summary>
    private static void CrossBorder(GameHarness game)
    {
        // x 7 is in the right border zone, and y follows the camera.
        Pools.core.targetEntity.view.transform.position = new Vector3(7, Camera.main.transform.position.y, 0);
        // Two frames are run so the game can detect the target in the border zone.
        game.Commands.RunFrames(2);
    }
}
