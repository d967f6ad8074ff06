using System;
using System.Linq;
using Entitas;
using MenuSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 3's end by play: the piece the ball rests on, undermined on one side, tips away; the ball rolls off the tower's
/// other side into the border zone and the game is over.
/// </summary>
[Collection("Engine")]
public class PhysicsPlayTests
{
    [Fact]
    public void UnderminedPieceTipsAndTheBallRollsOffTheTowerIntoTheBorderEndingTheGame()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true, false);
            game.Restart();
            game.Click("PlayButton");
            Transform ball = Pools.core.targetEntity.view.transform;

            // The top piece under the ball (P) must have its centre beside the piece under the ball one row lower (Q);
            // another tower is a new game.
            Entity top = Under(ball.position.y);
            Entity second = Under(top.view.transform.position.y);
            for (int i = 0; i < 40 && !Tips(top, second); i++)
            {
                game.Click("PauseButton");
                game.Click("RestartButton");
                ball = Pools.core.targetEntity.view.transform;
                top = Under(ball.position.y);
                second = Under(top.view.transform.position.y);
            }
            Assert.True(Tips(top, second), game.Screen());
            float side = Math.Sign(top.view.transform.position.x);

            // P's neighbours go, then the pieces beyond Q on P's side: P now rests on pieces left of its centre only.
            foreach (Entity piece in Row(top).Where(e => e != top).Concat(Row(second).Where(e => side * (e.view.transform.position.x - second.view.transform.position.x) > 0)))
            {
                game.Tap(piece.view.transform.position.x, piece.view.transform.position.y);
            }

            Assert.True(game.Commands.WaitForMenu(MenuType.EndlessGameOver, 15), game.Screen());
            Assert.True(-side * ball.position.x > 4.5f, "ball at " + ball.position);

            // The next run's ball, the same pooled object, starts at rest where the level puts it.
            game.Wait(0.1f);
            game.Click("RestartButton");
            game.Wait(0.3f);
            Vector3 start = Pools.core.targetEntity.view.transform.position;
            game.Wait(1);
            Vector3 after = Pools.core.targetEntity.view.transform.position;
            Assert.Equal(0, start.x);
            Assert.Equal(0, after.x);
            Assert.Equal(start.y, after.y, 1);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    /// <summary>
    /// The highest clickable piece below y that spans the ball's column (x = 0).
    /// </summary>
    private static Entity Under(float y)
    {
        return Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities()
            .Where(e => e.view.transform.position.y < y && Math.Abs(e.view.transform.position.x) < Math.Abs(e.view.transform.localScale.x) / 2)
            .OrderByDescending(e => e.view.transform.position.y).First();
    }

    private static Entity[] Row(Entity piece)
    {
        return Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities()
            .Where(e => Math.Abs(e.view.transform.position.y - piece.view.transform.position.y) < 0.01f).ToArray();
    }

    /// <summary>
    /// Q's far edge on P's side lies short of P's centre.
    /// </summary>
    private static bool Tips(Entity top, Entity second)
    {
        float centre = top.view.transform.position.x;
        float side = Math.Sign(centre);
        float edge = second.view.transform.position.x + side * Math.Abs(second.view.transform.localScale.x) / 2;
        return side != 0 && side * edge < side * centre;
    }
}
