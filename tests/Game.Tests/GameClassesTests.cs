/*
 * Plays the game end to end through GameHarness and checks the state that comes out. Each test
 * starts the game or the level editor in a using block, so the harness is disposed even when an
 * assert fails. The tests drive input and frames through the harness and then look at the entities
 * in Pools.core and at the scene's objects. Positions are compared as strings made by
 * GameHarness.Point, which lets whole layouts be compared as lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GameClassesTests
{
    [Fact]
    public void PieceLeavingTheBorderIsRemoved()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            game.Click("PlayButton");
            game.Wait(1);
            // After Play and one wait, the first clickable entity is taken as the piece; First
            // throws if no piece has been spawned yet.
            Entity piece = Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities().First();
            GameObject pieceObject = piece.view.gameObject;
            float cameraY = Camera.main.transform.position.y;

            // Through the right border zone and out of it again.
            pieceObject.transform.position = new Vector3(7, cameraY, 0);
            game.Commands.RunFrames(2);
            pieceObject.transform.position = new Vector3(30, cameraY, 0);
            game.Commands.RunFrames(3);

            // A removed piece leaves the pool, and its object is deactivated rather than
            // destroyed.
            Assert.False(Pools.core.HasEntity(piece));
            Assert.False(pieceObject.activeSelf);
        }
    }

    [Fact]
    public void ChallengeLoadsTheLevelsItNamesWithGroundBelow()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            ChallengeData challenge = GameServices.GetChallengeManager().GetChallengeGenerator().challengeData[0];
            Main.GetInstance().StartChallengeGame(0, ChallengeType.NORMAL);
            game.Commands.RunFrames(2);

            List<string> expected = new List<string>();
            for (int j = 0; j < challenge.challengePatternData.Count; j++)
            {
                ChallengePatternData pattern = challenge.challengePatternData[j];
                foreach (PieceData piece in LevelManager.LoadEndlessLevel(pattern.challenge).pieces)
                {
                    // A pattern of 1 mirrors the level across x. Pattern j is placed j level
                    // heights lower, starting one height up: with height h, pattern 0 is raised by
                    // h, pattern 1 is not moved and pattern 2 is lowered by h.
                    float x = pattern.challengePattern == 1 ? -piece.position.x : piece.position.x;
                    expected.Add(GameHarness.Point(x, piece.position.y + GameConfig.LEVEL_HEIGHT - j * GameConfig.LEVEL_HEIGHT));
                }
            }
            List<string> loaded = Pools.core.GetGroup(CoreMatcher.Clickable).GetEntities()
                .Select(e => GameHarness.Point(e.transform.position.x, e.transform.position.y)).ToList();

            // Both lists are sorted, because the order of the pool's entities is not the order of
            // the level files.
            Assert.Equal(expected.OrderBy(p => p), loaded.OrderBy(p => p));
            Assert.Equal(challenge.challengePatternData.Count, Pools.core.gameState.data.numberOfLoadedLevels);
            Assert.Equal(challenge.id, Pools.core.gameState.data.level);
            Ground ground = Main.GetInstance().GetGameModeGameObject().GetComponentInChildren<Ground>();
            // The ground sits half a unit below the lowest level: with 3 patterns and height h it
            // is at -2h - 0.5. The 3 is the number of decimal places compared.
            Assert.Equal(GameConfig.LEVEL_HEIGHT * (1 - challenge.challengePatternData.Count) - 0.5f, ground.transform.position.y, 3);
            Assert.NotNull(Pools.core.targetEntity);
        }
    }

    [Fact]
    public void EditorGravityRoundTripRestoresTheLayout()
    {
        using (GameHarness game = GameHarness.StartEditor())
        {
            LevelEditor editor = LevelEditor.Instance();
            editor.LoadLevel(Resources.Load<TextAsset>("EndlessLevels/level_1").text);
            List<string> layout = GameHarness.PiecesOf(editor.gameObject);

            // G changes the gravity; after a one second wait the pieces have moved. The second G
            // brings the layout back at once, with no wait before the check.
            game.Key(KeyCode.G);
            game.Wait(1);
            Assert.NotEqual(layout, GameHarness.PiecesOf(editor.gameObject));
            game.Key(KeyCode.G);

            Assert.Equal(layout, GameHarness.PiecesOf(editor.gameObject));
        }
    }

}
