using Xunit;

/// <summary>
/// The game's Entitas systems as the running game joins them: Main runs ScoreSystem and StarSystem on the ui pool, the
/// endless controllers run the speed-mode systems on the core pool.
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
}
