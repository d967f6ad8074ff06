using Xunit;

[Collection("Engine")]
public class HostTests
{
    [Fact]
    public void GameStartsToMainMenuAndPlayStartsAGame()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            string menu = game.Screen();
            Assert.Contains("menu: Main (MainMenu)", menu);
            Assert.Contains("text StarText: \"0\"", menu);
            Assert.Contains("text HighScoreText: \"0\"", menu);

            game.Click("PlayButton");
            game.Wait(1);
            string play = game.Screen();
            Assert.Contains("menu: InGame (InGameMenu)", play);
            Assert.Contains("Piece", play);
        }
    }
}
