/*
 * Plays speed mode, the hard challenge grid and the daily challenge end to end through a
 * GameHarness. Each test starts from a player whose tutorial flag has been saved, and the game is
 * restarted so the flag is read at load. The helpers find the single target entity in the core
 * pool and tap a little below it, so the piece it rests on explodes; DigWhile repeats this while a
 * given menu stays on top. Assertions check three views of the same state: the text dump from
 * Screen, the Entitas pools and the values saved in the game's DB. Some tests call Restart again
 * to check what survives a reload on the same data folder.
 */
using System;
using System.Linq;
using Area730.Notifications;
using BrataRen.Six.Util;
using MenuSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 4 (speed mode), 10 (challenges) and 11 (daily challenge), played from the host's commands on a finished tutorial.
/// </summary>
[Collection("Engine")]
public class JobsChallengeTests
{
    /// <summary>
    /// The first start creates the save data. The tutorial flag is then written to the DB, and the
    /// restart reloads the game so its menus are built with the flag set.
    /// </summary>
    private static GameHarness StartAfterTutorial()
    {
        GameHarness game = GameHarness.StartGame();
        GameServices.GetDB().SetBool(GameConfig.TUTORIAL_KEY, true, true);
        game.Restart();
        return game;
    }

    /// <summary>
    /// This is the world position of the target entity's view. Every tap below is aimed relative to
    /// it.
    /// </summary>
    private static Vector3 TargetPosition()
    {
        return Pools.core.targetEntity.view.gameObject.transform.position;
    }

    /// <summary>
    /// A player's tap on the piece the target rests on.
    /// </summary>
    private static void TapUnderTarget(GameHarness game)
    {
        // The 0.7 offset aims below the target's centre, at the piece it rests on. The 0.6 s wait
        // lets the explosion and the fall play out before the next position is read.
        Vector3 target = TargetPosition();
        game.Tap(target.x, target.y - 0.7f);
        game.Wait(0.6f);
    }

    /// <summary>
    /// Taps under the target until the menu on top is no longer the one given.
    /// </summary>
    private static void DigWhile(GameHarness game, string menu)
    {
        // The loop is capped at 60 taps (about 36 s of game time at 0.6 s each), so an unfinished
        // level fails on the caller's next assertion instead of hanging. The loop stops as soon as
        // another menu heads the screen dump.
        for (int i = 0; i < 60 && game.Screen().StartsWith("menu: " + menu); i++)
        {
            TapUnderTarget(game);
        }
        // The closing wait lets the result menu and its star awards settle before the caller reads
        // them.
        game.Wait(2);
    }

    [Fact]
    public void SpeedTimerStartsAtTheFirstExplosionCheckpointsAddTimeAndAStarAndTimeUpEndsTheGame()
    {
        using (GameHarness game = StartAfterTutorial())
        {
            game.Click("buttons2");
            game.Click("PlayButton");
            // The buttons2 mode shows InGameSpeed, which confirms this is the timed mode.
            Assert.StartsWith("menu: InGameSpeed", game.Screen());
            game.Wait(2);
            // After two seconds with no tap, the clock is neither running nor reduced from its
            // full 10.
            Assert.False(Pools.core.speedMode.isActive);
            Assert.Equal(10f, Pools.core.speedMode.remainingTime);

            int stars = Pools.ui.star.value;
            // Before each tap, this holds the remaining time. After the loop it can be compared
            // with the time once the checkpoint bonus was added.
            float before = 0;
            // The loop stops at the first tap that changes the star count, which is the first
            // checkpoint, or after 10 taps.
            for (int i = 0; i < 10 && Pools.ui.star.value == stars; i++)
            {
                before = Pools.core.speedMode.remainingTime;
                TapUnderTarget(game);
                Assert.True(Pools.core.speedMode.isActive);
            }
            // Checkpoint 1 (5 units down): the next one is 2, its bonus went onto the clock, one star more.
            Assert.Equal(stars + 1, Pools.ui.star.value);
            Assert.Equal(2, Pools.core.speedMode.lastCheckPoint);
            Assert.True(Pools.core.speedMode.remainingTime > before);
            // The star text is read only after a one-second wait.
            game.Wait(1);
            Assert.Contains("text StarText: \"" + (stars + 1) + "\"", game.Screen());

            int gameOvers = 0;
            // This counts entities entering the GameOver group, so the test can show the run ends
            // exactly once after time runs out.
            Pools.core.GetGroup(CoreMatcher.GameOver).OnEntityAdded += (group, entity, index, component) => gameOvers++;
            // The clock is polled every quarter second, for up to 15 s of game time.
            for (int i = 0; i < 60 && Pools.core.speedMode.remainingTime > 0; i++)
            {
                game.Wait(0.25f);
            }
            // Read when the clock has run out: the target may still have been falling a moment before.
            int depth = (int)(GameConfig.START_POINT - Camera.main.transform.position.y);
            Assert.Contains("text ScoreText: \"" + depth + "\"", game.Screen());
            Assert.Contains("text EndlessInfoText: \"Time's Up!\"", game.Screen());
            Assert.False(Pools.core.speedMode.isActive);
            // Two seconds later the end screen is up, and the same depth is shown and saved as the
            // speed high score.
            game.Wait(2);
            string end = game.Screen();
            Assert.StartsWith("menu: EndlessGameOver", end);
            Assert.Equal(1, gameOvers);
            Assert.Empty(EngineLoop.Exceptions);
            Assert.Contains("text HighScoreText: \"" + depth + "\"", end);
            Assert.Equal(depth, GameServices.GetDB().GetInt(GameConfig.SPEED_HIGH_SCORE_KEY, 0));
        }
    }

    [Fact]
    public void HardChallengeCompletedSavesItsStarsAndUnlocksTheNextAFailedOneOffersRetry()
    {
        using (GameHarness game = StartAfterTutorial())
        {
            game.Click("ChallengeButton");
            game.Click("hardModeTabButton");
            // At the start, the second hard level is locked.
            Assert.Contains("button Hard Button 1 (not interactable)", game.Screen());
            int stars = Pools.ui.star.value;
            game.Click("Hard Button 0");
            Assert.Contains("Target1Prefab", game.Screen());

            // Digging continues until the level leaves ChallengeInGame, which here ends on
            // LevelCompleted.
            DigWhile(game, "ChallengeInGame");
            Assert.StartsWith("menu: LevelCompleted", game.Screen());
            // Level 1 paid 3 stars. The same 3 are saved only in the hard set's challenge1 entry;
            // the normal set keeps 0, so the two sets are stored apart.
            Assert.Equal(stars + 3, Pools.ui.star.value);
            Assert.Equal(3, GameServices.GetChallengeManager().GetSavedChallengeData(ChallengeType.HARD).data["challenge1"]);
            Assert.Equal(0, GameServices.GetChallengeManager().GetSavedChallengeData(ChallengeType.NORMAL).data["challenge1"]);

            // NextLevelButton goes straight to hard level 2.
            game.Click("NextLevelButton");
            Assert.StartsWith("menu: ChallengeInGame", game.Screen());
            Assert.Equal(2, Pools.core.gameState.data.level);

            // The target leaves the view sideways into the right border zone: game over.
            Pools.core.targetEntity.view.gameObject.transform.position = Camera.main.transform.position + new Vector3(7, 0, 10);
            // The target is placed 7 units right of the camera. The two-second wait gives the
            // failure time to show.
            game.Wait(2);
            string failed = game.Screen();
            Assert.StartsWith("menu: LevelFailed", failed);
            Assert.Contains("text LevelTypeText: \"Hard Level\"", failed);
            Assert.Contains("text LevelText: \"2\"", failed);

            // Retry reopens the same level with the same challenge type.
            game.Click("RetryButton");
            Assert.StartsWith("menu: ChallengeInGame", game.Screen());
            Assert.Equal(2, Pools.core.gameState.data.level);
            Assert.Equal(ChallengeType.HARD, Pools.core.challenge.type);

            // Going home and restarting checks what the saved data alone restores. One hard level
            // is done, level 2 is open because level 1 was completed, and level 3 stays locked
            // because level 2 failed.
            game.Click("PauseButton");
            game.Click("HomeButton");
            game.Restart();
            game.Click("ChallengeButton");
            game.Click("hardModeTabButton");
            string grid = game.Screen();
            Assert.Contains("text LevelRatioText: \"1/", grid);
            // Carriage returns are removed and the name must end the line, which rules out the
            // not-interactable suffix.
            Assert.Contains("button Hard Button 1\n", grid.Replace("\r", ""));
            Assert.Contains("button Hard Button 2 (not interactable)", grid);
        }
    }

    [Fact]
    public void StarsSavedForMoreLevelsThanTheCatalogHoldsOpenEveryLevel()
    {
        using (GameHarness game = StartAfterTutorial())
        {
            // Every level starred, and one more that the catalog no longer has.
            int count = GameServices.GetChallengeManager().GetChallengeCount();
            // This save data gives 3 stars to ids 1 to count+1. With a 10-level catalog that is
            // challenge1 to challenge11, so one entry names a level the catalog lacks.
            ChallengeSaveData saved = new ChallengeSaveData();
            for (int id = 1; id <= count + 1; id++)
            {
                saved.data["challenge" + id] = 3;
            }
            // The data is written straight to the DB as JSON and read by the restart.
            GameServices.GetDB().SetString(GameConfig.CHALLENGE_DATA_KEY, Json.Serialize(saved), true);
            game.Restart();

            game.Click("ChallengeButton");
            // The ratio stays at count/count, so the extra entry is not counted past the catalog's
            // size.
            Assert.Contains("text LevelRatioText: \"" + count + "/" + count + "\"", game.Screen());
        }
    }

    [Fact]
    public void DailyLevelWithThreeStarsGivesTheBonusAndAnExpiredWindowBringsANewSetAndItsNotification()
    {
        using (GameHarness game = StartAfterTutorial())
        {
            game.Click("ChallengeButton");
            string menu = game.Screen();
            // The regex accepts 23:00 to 24:59, which is a window that has just opened.
            Assert.Matches("text DailyChallengeText: \"2[34]:[0-5][0-9]\"", menu);
            // Only the first daily level is open at first.
            Assert.Contains("button DailyChallengeButtons1 (not interactable)", menu);
            int stars = Pools.ui.star.value;

            game.Click("DailyChallengeButtons0");
            Assert.Equal(ChallengeType.DAILY, Pools.core.challenge.type);
            DigWhile(game, "ChallengeInGame");
            // Two depth stars, the completion star and the level 1 bonus.
            Assert.StartsWith("menu: Challenge ", game.Screen());
            Assert.Equal(stars + 4, Pools.ui.star.value);
            Assert.Contains("You won daily level 1", EngineLoop.LogLines);
            // Winning daily level 1 unlocks daily level 2.
            Assert.Contains("button DailyChallengeButtons1\n", game.Screen().Replace("\r", ""));
            // The current daily set is kept so the test can show the restart replaces it.
            string set = GameServices.GetDB().GetString(GameConfig.DAILY_CHALLENGE_KEY, null);

            // The window is read from the saved state: one activated 25 hours ago has run out at the next start.
            DailyChallengeState old = new DailyChallengeState(DateTime.UtcNow.AddHours(-25), TimeSpan.FromDays(1));
            // The state is saved under "dailystate". It began 25 hours ago and lasts one day, so
            // it ran out an hour ago.
            GameServices.GetDB().SetString("dailystate", Json.Serialize(old), true);
            game.Restart();
            Assert.NotEqual(set, GameServices.GetDB().GetString(GameConfig.DAILY_CHALLENGE_KEY, null));
            // In the new set every saved star count is back to 0, and its window has almost a full
            // day left.
            Assert.All(GameServices.GetDailyChallengeManager().GetDailySavedChallengeData().data.Values, value => Assert.Equal(0, value));
            Assert.True(GameServices.GetDailyChallengeManager().activeDailyChallenge.Value.remainingTime > TimeSpan.FromHours(23.9));
            Assert.True(GameServices.GetDB().GetBool(GameConfig.NEW_DAILY_CHALLENGE_KEY, false));
            // The newest scheduled notification with this body is taken, because earlier starts
            // may have scheduled others. It must be due 24 hours ahead, give or take 0.1 h for the
            // time the test takes.
            NotificationInstance daily = AndroidNotifications.Scheduled.Last(n => n.body == "New Levels are available");
            Assert.InRange(daily.dueAt, DateTime.Now.AddHours(23.9), DateTime.Now.AddHours(24.1));

            game.Click("ChallengeButton");
            // In the new set, level 2 is locked again.
            Assert.Contains("button DailyChallengeButtons1 (not interactable)", game.Screen());
        }
    }
}
