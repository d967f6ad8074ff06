using System.Linq;
using Entitas;
using MenuSystem;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class JobsShopProbe
{
    private readonly ITestOutputHelper output;
    public JobsShopProbe(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void ProbeSpeedWithStars()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true, true);
            GameServices.GetDB().SetInt(GameConfig.STAR_KEY, 130, true);
            game.Restart();
            game.Click("SkinShopButton");
            game.Click("Skin Button 4");
            game.Click("BackToHome");
            game.Click("buttons2");
            game.Click("PlayButton");
            Entity piece = Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities()
                .Where(e => e.isClickable).OrderByDescending(e => e.view.transform.position.y).First();
            game.Tap(piece.view.transform.position.x, piece.view.transform.position.y);
            bool over = game.Commands.WaitForMenu(MenuType.EndlessGameOver, 30);
            game.Wait(1);
            output.WriteLine("over " + over + " stars " + Pools.ui.star.value);
            foreach (var e in EngineLoop.Exceptions) output.WriteLine(e.ToString().Split('\n')[0] + " | " + e.ToString().Split('\n').Skip(1).FirstOrDefault());
            output.WriteLine(string.Join("\n", EngineLoop.LogLines.Where(l => l.Contains("hare") || l.Contains("png") || l.Contains("Skin"))));
        }
    }
}
