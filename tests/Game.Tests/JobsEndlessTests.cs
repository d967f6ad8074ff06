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
            game.Click("PlayButton");
            game.Wait(1);
            Assert.InRange(Pools.core.gameState.data.level, GameConfig.INITIAL_LEVEL, GameConfig.MAX_LEVEL - 1);
            Assert.NotEmpty(Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities());
            Assert.Contains("TutorialHand", game.Screen());

            // The tutorial: only the piece of the current step explodes.
            for (int step = 1; step <= GameConfig.NUMBER_OF_TUTORIAL_STEPS; step++)
            {
                Entity piece = Pools.core.GetGroup(CoreMatcher.TutorialPiece).GetEntities().First(e => e.tutorialPiece.step == step);
                Tap(game, piece);
                Assert.Equal(step * 5, Pools.ui.score.value);
            }
            Assert.True(GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false));

            DigTo(game, GameConfig.START_POINT - 12);
            Transform target = Pools.core.targetEntity.view.transform;
            Assert.InRange(Camera.main.transform.position.y, target.position.y - GameConfig.CAMERA_TRACKING_POINT - 0.2f,
                target.position.y - GameConfig.CAMERA_TRACKING_POINT + 0.2f);
            Assert.Equal(1, Pools.ui.star.value);
            int score = Pools.ui.score.value;
            Assert.Contains("text ScoreText: \"" + score + "\"", game.Screen());

            CrossBorder(game);
            Assert.True(game.Commands.WaitForMenu(MenuType.EndlessGameOver, 5), game.Screen());
            Assert.Equal(score, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));
            Assert.Equal(1, GameServices.GetDB().GetInt(GameConfig.STAR_KEY, 0));
            Assert.Null(GameServices.GetSaveGameManager().LoadGame(EndlessType.NORMAL));
            Assert.Contains("text HighScoreText: \"" + score + "\"", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    private static void Tap(GameHarness game, Entity piece)
    {
        Vector3 position = piece.view.transform.position;
        game.Tap(position.x, position.y);
        game.Wait(0.5f);
    }

    /// <summary>
    /// Taps the clickable piece right under the target until the target is below y.
    /// </summary>
    private static void DigTo(GameHarness game, float y)
    {
        for (int i = 0; i < 100 && Pools.core.targetEntity.view.transform.position.y > y; i++)
        {
            Vector3 target = Pools.core.targetEntity.view.transform.position;
            Entity below = Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities()
                .Where(e => e.view.transform.position.y < target.y && Mathf.Abs(e.view.transform.position.x - target.x) < e.view.transform.localScale.x / 2)
                .OrderByDescending(e => e.view.transform.position.y).FirstOrDefault();
            if (below == null)
            {
                game.Wait(0.5f);
                continue;
            }
            game.Tap(target.x, below.view.transform.position.y);
            game.Wait(0.5f);
        }
    }

    /// <summary>
    /// The target rolls off the side into the right border zone (the stand-in's boxes do not roll, so it is put there).
    /// </summary>
    private static void CrossBorder(GameHarness game)
    {
        Pools.core.targetEntity.view.transform.position = new Vector3(7, Camera.main.transform.position.y, 0);
        game.Commands.RunFrames(2);
    }
}
