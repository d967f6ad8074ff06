using System.Linq;
using Entitas;
using Xunit;

/// <summary>
/// The game's Entitas systems as the running game joins them: Main runs ScoreSystem and StarSystem on the ui pool, the
/// endless controllers run the speed-mode and tutorial systems on the core pool.
/// </summary>
[Collection("Engine")]
public class SystemsTests
{
    [Fact]
    public void ScoreSystemRaisesOnlyTheChosenModesHighScoreAndSavesItUnderThatModesKey()
    {
        using (GameHarness game = StartWithModeSelector())
        {
            game.Click("buttons0");
            Assert.Equal(EndlessType.HARD, Pools.ui.endlessInfo.type);

            Pools.ui.ReplaceScore(40);
            game.Commands.RunFrames(1);
            Assert.Equal(40, Pools.ui.highScore.value);
            Assert.Equal(40, GameServices.GetDB().GetInt(GameConfig.HARD_HIGH_SCORE_KEY, 0));
            Assert.Equal(0, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));

            Pools.ui.ReplaceScore(25);
            game.Commands.RunFrames(1);
            Assert.Equal(40, Pools.ui.highScore.value);
            Assert.Equal(40, GameServices.GetDB().GetInt(GameConfig.HARD_HIGH_SCORE_KEY, 0));
            Assert.Contains("text HighScoreText: \"40\"", game.Screen());
        }
    }

    [Fact]
    public void StarSystemSavesEveryChangeOfTheStarTotal()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            Pools.ui.starEntity.ReplaceStar(7);
            game.Commands.RunFrames(1);
            Assert.Equal(7, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));

            Pools.ui.starEntity.ReplaceStar(2);
            game.Commands.RunFrames(1);
            Assert.Equal(2, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
        }
    }

    [Fact]
    public void SpeedCheckpointsAddTheirBonusCappedByTheNextTierAndGiveAStar()
    {
        using (GameHarness game = StartSpeedGame())
        {
            SpeedModeComponent start = Pools.core.speedMode;
            Assert.Equal(10f, start.remainingTime);
            Assert.Equal(1, start.lastCheckPoint);

            // Checkpoint 1 lies 5 units down: 10 s + 5 s is capped at 12 s, the cap of checkpoint 2's tier.
            ReachCameraDepth(game, 5);
            Assert.Equal(12f, Pools.core.speedMode.remainingTime, 2);
            Assert.Equal(2, Pools.core.speedMode.lastCheckPoint);
            Assert.Equal(1, Pools.ui.star.value);

            // Checkpoint 2 lies 10 units down and also adds 5 s; with 3 s left it stays under the next cap (13 s).
            Pools.core.ReplaceSpeedMode(false, 3f, 2, 12);
            ReachCameraDepth(game, 10);
            Assert.Equal(8f, Pools.core.speedMode.remainingTime, 2);
            Assert.Equal(3, Pools.core.speedMode.lastCheckPoint);
            Assert.Equal(13, Pools.core.speedMode.maxSecond);
            Assert.Equal(2, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
        }
    }

    [Fact]
    public void SpeedTimeRunningOutStopsTheTimerAndRaisesOneGameOver()
    {
        using (GameHarness game = StartSpeedGame())
        {
            int gameOvers = 0;
            Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded += (group, entity, index, component) => gameOvers++;

            Pools.core.ReplaceSpeedMode(true, 0.1f, 1, 12);
            game.Wait(0.5f);
            Assert.False(Pools.core.speedMode.isActive);
            Assert.True(Pools.core.speedMode.remainingTime <= 0f);
            Assert.Equal(1, gameOvers);

            // The end screen comes after the game is torn down: every view unlinked, so the core pool resets cleanly.
            game.Wait(2f);
            Assert.Equal(1, gameOvers);
            Assert.Contains("menu: EndlessGameOver", game.Screen());
            Assert.DoesNotContain(UnityEngine.EngineLoop.Exceptions, e => e is EntitasException);
        }
    }

    [Fact]
    public void TutorialUnlocksOnePieceAStepAndThenTheWholeLevel()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            game.Click("PlayButton");
            Assert.Equal(1, Pools.core.tutorial.step);

            // A locked piece does not explode.
            Entity locked = Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities().First(e => !e.isClickable && !e.isTarget);
            Tap(game, locked);
            Assert.True(Pools.core.HasEntity(locked));
            Assert.Equal(1, Pools.core.tutorial.step);

            // Of the three tutorial pieces only the current step's is clickable (levels loaded later come clickable).
            for (int step = 1; step <= 3; step++)
            {
                Entity[] tutorialPieces = Pools.core.GetGroup(CoreMatcher.TutorialPiece).GetEntities();
                Assert.Equal(4 - step, tutorialPieces.Length);
                Assert.All(tutorialPieces, e => Assert.Equal(e.tutorialPiece.step == step, e.isClickable));
                Assert.False(GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false));
                Tap(game, tutorialPieces.First(e => e.tutorialPiece.step == step));
                Assert.Equal(step < 3 ? step + 1 : 5, Pools.core.tutorial.step);
            }

            // The third explosion moved the step to 4 and at once to 5, unlocking every piece.
            Assert.All(Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities().Where(e => !e.isTarget), e => Assert.True(e.isClickable));
            Assert.True(GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false));
        }
    }

    /// <summary>
    /// The main menu offers the mode selector once the tutorial is done.
    /// </summary>
    private static GameHarness StartWithModeSelector()
    {
        GameHarness game = GameHarness.StartGame();
        GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true);
        game.Restart();
        return game;
    }

    private static GameHarness StartSpeedGame()
    {
        GameHarness game = StartWithModeSelector();
        game.Click("buttons2");
        game.Click("PlayButton");
        return game;
    }

    /// <summary>
    /// Moves the target camera as TargetCameraSystem does when the ball reaches a new depth below the start point.
    /// </summary>
    private static void ReachCameraDepth(GameHarness game, int depth)
    {
        float y = GameConfig.START_POINT + GameConfig.CAMERA_TRACKING_POINT - depth;
        Pools.core.targetCameraEntity.ReplaceTargetCamera(new CustomVector3(0, y, -GameConfig.LEVEL_HEIGHT));
        // FixedUpdate collects the checkpoint after Main's Update, so StarSystem saves the star in the next frame.
        game.Commands.RunFrames(2);
    }

    private static void Tap(GameHarness game, Entity piece)
    {
        UnityEngine.Vector3 position = piece.view.transform.position;
        game.Tap(position.x, position.y);
    }
}
