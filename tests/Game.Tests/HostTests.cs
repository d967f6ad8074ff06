using UnityEngine;
using Xunit;

[Collection("Engine")]
public class HostTests
{
    [Fact]
    public void GameStartsToMainMenuWithSavedStarsAndHighScoreAndPlayStartsAGame()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            Assert.Contains("menu: Main (MainMenu)", game.Screen());
            GameServices.GetDB().SetInt(GameConfig.STAR_KEY, 45, true);
            GameServices.GetDB().SetInt(GameConfig.HIGH_SCORE_KEY, 120, true);

            game.Restart();
            string menu = game.Screen();
            Assert.Contains("text StarText: \"45\"", menu);
            Assert.Contains("text HighScoreText: \"120\"", menu);
            Assert.Empty(EngineLoop.Exceptions);

            game.Click("PlayButton");
            game.Wait(1);
            string play = game.Screen();
            Assert.Contains("menu: InGame (InGameMenu)", play);
            Assert.Contains("Target0Prefab(Clone)", play);
            Assert.Contains("Piece", play);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}
