/*
 * Plays the start-up path through the harness: the first screen, the endless mode selector,
 * leaderboard sign-in and the back key, checking screen text, stored values and engine log lines.
 * Each test starts its own game in a using block and seeds the database before calling Restart, so
 * the main menu is built from the seeded values. Input goes through harness helpers such as Click,
 * Key and Tap or raw Commands.Execute pointer steps, and results are read from game.Screen(), the
 * Entitas ui and core pools and EngineLoop.LogLines.
 */
using System.Linq;
using BrataRen.Framework.Services.Database;
using GooglePlayGames;
using MenuSystem;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// Jobs 1 (start), 2 (endless mode selector), 16 (sign-in and leaderboard) and 20 (back button), played from the host's
/// commands. Job 19 (migration) is covered through the start by FrameworkTests.
/// </summary>
[Collection("Engine")]
public class JobsStartTests
{
    [Fact]
    public void StartSignsInRequestsTheBannerAndShowsTheMainMenuWithSavedStarsAndHighScore()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // A fresh start lands on the main menu with the banner shown and the local user signed
            // in; the migration flag, read with a default of false, must already be set.
            Assert.Contains("menu: Main (MainMenu)", game.Screen());
            Assert.True(MoPub.IsBannerShown);
            Assert.True(Social.localUser.authenticated);
            Assert.True(GameServices.GetDB().GetBool("beforeDALRARIODataMigrated", false));
            // The mode selector waits for the finished tutorial.
            Assert.DoesNotContain("buttons0", game.Screen());

            // Stars and high score are written straight to the store, then Restart rebuilds the
            // menu that displays them.
            GameServices.GetDB().SetInt(GameConfig.STAR_KEY, 45, true);
            GameServices.GetDB().SetInt(GameConfig.HIGH_SCORE_KEY, 120, true);
            game.Restart();
            Assert.Contains("text StarText: \"45\"", game.Screen());
            Assert.Contains("text HighScoreText: \"120\"", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void ModeSwipedOrTappedOnTheSelectorIsStoredShownAndRestored()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            IDataStore db = GameServices.GetDB();
            // The finished tutorial unlocks the selector; each mode gets a different stored high
            // score and speed mode a temporary score, so every assert can tell which mode is
            // showing.
            db.SetBool(GameConfig.TUTORIAL_KEY, true, true);
            db.SetInt(GameConfig.HARD_HIGH_SCORE_KEY, 70, true);
            db.SetInt(GameConfig.SPEED_HIGH_SCORE_KEY, 40, true);
            db.SetInt(GameConfig.SPEED_TEMP_SCORE_KEY, 15, true);
            game.Restart();
            // The selector's third button appears once the tutorial flag is read at restart.
            Assert.Contains("button buttons2", game.Screen());

            // A swipe over the selector's right third picks its third page.
            game.Commands.Execute("down ModeSelectionIndicator");
            game.Commands.Execute("move 2 3");
            game.Commands.Execute("up");
            // The speed page shows 40, its own high score, stores SPEED as the last endless mode
            // and puts its temporary score 15 into the ui pool.
            Assert.Contains("text HighScoreText: \"40\"", game.Screen());
            Assert.Equal((int)EndlessType.SPEED, GameServices.GetDB().GetInt(GameConfig.LAST_ENDLESS_MODE_KEY, -1));
            Assert.Equal(15, Pools.ui.score.value);

            // Tapping the first button selects HARD and shows its 70.
            game.Click("buttons0");
            Assert.Contains("text HighScoreText: \"70\"", game.Screen());

            // After a restart the last chosen mode, HARD, is restored with its high score.
            game.Restart();
            Assert.Contains("text HighScoreText: \"70\"", game.Screen());
            Assert.Equal(EndlessType.HARD, Pools.ui.endlessInfo.type);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void SignInPostsTheHighScoreOpensTheLeaderboardAndTakesAHigherServiceScore()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            GameServices.GetDB().SetInt(GameConfig.HIGH_SCORE_KEY, 120, true);
            game.Restart();
            // A leaderboard loaded for the game's id shows that sign-in posted the saved 120; the
            // LoadScores callback is empty, so localUserScore is read straight after the call.
            ILeaderboard board = PlayGamesPlatform.Instance.CreateLeaderboard();
            board.id = "YOUR_LEADERBOARD_ID";
            board.LoadScores(ok => { });
            Assert.Equal(120, board.localUserScore.value);

            game.Click("LeaderBoardButton");
            // Assert.Contains on a collection compares whole items, so the log line must match
            // exactly.
            Assert.Contains("[PlayGamesPlatform] Showing the leaderboard UI: YOUR_LEADERBOARD_ID.", EngineLoop.LogLines);

            // Played on another device: the service holds more; signing in again brings it in.
            Social.ReportScore(500, "YOUR_LEADERBOARD_ID", null);
            ((GameServiceProvider)GameServices.GetGameService()).SignOut();
            // After sign-out the next LeaderBoardButton click signs in again; the 500 posted
            // meanwhile beats 120, so it replaces the shown and stored high score.
            game.Click("LeaderBoardButton");
            Assert.Contains("text HighScoreText: \"500\"", game.Screen());
            Assert.Equal(500, GameServices.GetDB().GetInt(GameConfig.HIGH_SCORE_KEY, 0));
        }
    }

    [Fact]
    public void BackPopsTheMenusAndOnTheMainMenuSendsTheAppToTheBackground()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            game.Click("SettingsButton");
            Assert.Contains("menu: Settings", game.Screen());
            // Escape is the key the harness sends as the back button.
            game.Key(KeyCode.Escape);
            Assert.Contains("menu: Main", game.Screen());

            game.Click("SkinShopButton");
            game.Key(KeyCode.Escape);
            Assert.Contains("menu: Main", game.Screen());

            game.Key(KeyCode.Escape);
            // Back on the main menu moves the Android activity to the background through a logged
            // Java call and leaves the menu in place.
            Assert.Contains("AndroidJavaObject(com.unity3d.player.UnityPlayer.currentActivity).moveTaskToBack(True)", EngineLoop.LogLines);
            Assert.Contains("menu: Main", game.Screen());

            // In a game, back pauses and back again resumes.
            game.Click("PlayButton");
            game.Key(KeyCode.Escape);
            Assert.Contains("menu: Pause", game.Screen());
            game.Key(KeyCode.Escape);
            Assert.Contains("menu: InGame", game.Screen());
            // Resuming sets the time scale back to 1.
            Assert.Equal(1f, Time.timeScale);

            // On the end screen of a speed game whose time ran out, back goes home.
            GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true, true);
            // Restart with the tutorial done so the selector offers buttons2, the speed mode.
            game.Restart();
            game.Click("buttons2");
            game.Click("PlayButton");
            game.Wait(1);
            Vector3 target = Pools.core.targetEntity.view.transform.position;
            // The tap lands 0.7 units below the ball; the test then waits, with a limit of 30, for
            // the endless game-over menu and prints the screen if it never comes.
            game.Tap(target.x, target.y - 0.7f);
            Assert.True(game.Commands.WaitForMenu(MenuType.EndlessGameOver, 30), game.Screen());
            game.Key(KeyCode.Escape);
            Assert.Contains("menu: Main", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}
