using System.Linq;
using BrataRen.Six.Util;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 21 (level editor: palette, drag on the grid, the D/R/M/arrow keys) and 22 (the challenge generator of the editor
/// scene), played from the host's commands. The editor's G/G round trip is tested in GameClassesTests.
/// </summary>
[Collection("Engine")]
public class JobsEditorTests
{
    [Fact]
    public void PalettePieceDragsOnTheGridAndTheKeysRotateMirrorResizeAndDelete()
    {
        using (GameHarness game = GameHarness.StartEditor())
        {
            game.Commands.Execute("down Piece0Prefab");
            game.Commands.Execute("move 1.37 2.1");
            game.Commands.Execute("up");
            Assert.Contains("Piece0Prefab(Clone) (1.25, 2) scale (1, 1) rot 0", game.Screen());

            // Picked up again where it lies, moved, then turned, flipped and widened while held.
            game.Commands.Execute("down 1.25 2");
            game.Commands.Execute("move 1.6 3.3");
            game.Key(KeyCode.R);
            game.Key(KeyCode.M);
            game.Key(KeyCode.RightArrow);
            game.Commands.Execute("up");
            Assert.Contains("Piece0Prefab(Clone) (1.5, 3.25) scale (1.5, -1) rot 90", game.Screen());

            game.Commands.Execute("down Target0Prefab");
            game.Commands.Execute("move -1.1 0.6");
            game.Commands.Execute("up");
            Assert.Contains("Target0Prefab(Clone) (-1, 0.5)", game.Screen());
            game.Commands.Execute("down -1 0.5");
            game.Key(KeyCode.D);
            game.Commands.Execute("up");
            Assert.DoesNotContain("Target0Prefab(Clone)", game.Screen());

            // While gravity is tested the palette makes nothing.
            game.Key(KeyCode.G);
            game.Commands.Execute("down Piece1Prefab");
            game.Commands.Execute("up");
            Assert.DoesNotContain("Piece1Prefab(Clone)", game.Screen());

            // G, G in a row: the pieces put back do not meet the falling ones they replace.
            game.Key(KeyCode.G);
            game.Commands.Execute("down Target0Prefab");
            game.Commands.Execute("move 1.5 4.5");
            game.Commands.Execute("up");
            game.Key(KeyCode.G);
            game.Key(KeyCode.G);
            Assert.Contains("Target0Prefab(Clone) (1.5, 4.5)", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void EditorSceneGeneratesTheCatalogEntries199To297()
    {
        using (GameHarness game = GameHarness.StartEditor())
        {
            // The generated catalog, logged once as one line of JSON.
            ChallengeGenerator catalog = Json.Deserialize<ChallengeGenerator>(EngineLoop.LogLines.Single(line => line.StartsWith("{\"challengeData\"")));

            // The shipped catalog first, then the generated entries after it.
            int shipped = catalog.challengeData.Count - 99;
            Assert.True(shipped > 0);
            Assert.Equal(Enumerable.Range(1, shipped), catalog.challengeData.Take(shipped).Select(c => c.id));
            Assert.Equal(Enumerable.Range(199, 99), catalog.challengeData.Skip(shipped).Select(c => c.id));
            Assert.All(catalog.challengeData.Skip(shipped), c =>
            {
                Assert.InRange(c.challengePatternData.Count, 17, 24);
                Assert.All(c.challengePatternData, p => Assert.InRange(p.challenge, 1, GameConfig.MAX_LEVEL - 1));
                Assert.All(c.challengePatternData, p => Assert.InRange(p.challengePattern, 0, 1));
            });
        }
    }
}
