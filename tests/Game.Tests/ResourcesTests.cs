/*
 * Checks the game's content against the code that uses it: each resource path the code loads must
 * exist with the requested type, every endless level and challenge pattern must load, every skin
 * must index its theme and carry art, and each pooled prefab must report its own key. Paths feeds
 * the theory with path and type pairs, one test case per pair. The tests call Resources.Load,
 * LevelManager, ChallengeManager and ObjectPool directly, without starting a game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ResourcesTests
{
    /// <summary>
    /// Twenty-five keys: seven pieces, their seven explosions and eleven single prefabs; the pool
    /// test asks for each one by key.
    /// </summary>
    static readonly string[] PoolKeys =
    {
        "piece0", "piece1", "piece2", "piece3", "piece4", "piece5", "piece6",
        "piece0Explosion", "piece1Explosion", "piece2Explosion", "piece3Explosion", "piece4Explosion", "piece5Explosion", "piece6Explosion",
        "target0", "target1", "explosionParticles", "tutorialHand", "star", "ruler", "checkpoint", "challengeRuler", "ground",
        "levelButton", "skinButton"
    };

    /// <summary>
    /// Every path the code hands to Resources.Load, with the type it asks for.
    /// </summary>
    public static IEnumerable<object[]> Paths()
    {
        // Each yielded pair becomes one case of the theory below.
        yield return new object[] { "ChallengeLevels/Challenges", typeof(TextAsset) };
        yield return new object[] { "GameConfig", typeof(TextAsset) };
        // GameConfig.InitializeObjectPool registers these prefabs.
        for (int i = 0; i < 7; i++)
        {
            // For i from 0 to 6 this yields 14 cases; i = 2 gives Prefabs/Piece2Prefab and
            // Prefabs/Piece2ExplosionPrefab.
            yield return new object[] { "Prefabs/Piece" + i + "Prefab", typeof(GameObject) };
            yield return new object[] { "Prefabs/Piece" + i + "ExplosionPrefab", typeof(GameObject) };
        }
        foreach (string name in new[] { "Target0Prefab", "Target1Prefab", "ExplosionParticles", "TutorialHand", "StarPrefab", "Ruler",
                                        "Checkpoint", "ChallengeRuler", "Ground", "LevelButton", "SkinButton" })
        {
            yield return new object[] { "Prefabs/" + name, typeof(GameObject) };
        }
        // ShareScreenManager.Init is called with indices 1 to 3.
        for (int i = 1; i <= 3; i++)
        {
            yield return new object[] { "ShareScreen/ShareCanvas" + i, typeof(GameObject) };
        }
        yield return new object[] { "ShareScreen/ChallengeShareCanvas", typeof(GameObject) };
        yield return new object[] { "Materials/SpriteSeperateAlpha1", typeof(Material) };
        yield return new object[] { "SkinGenerator", typeof(SkinGenerator) };
        yield return new object[] { "Themes", typeof(Theme) };
        // The audio service loads one clip per effect name the code plays.
        foreach (string effect in new[] { "BLOCK_HIT", "CHECKPOINT_PASSED", "END", "LEVEL_COMPLETED", "MODE_SELECTED", "NEW_HIGHSCORE",
                                          "OBJECTIVE_BLOCK_HIT", "OBJECTIVE_FALL", "PLAY", "REMOVE_BLOCK", "REWARDED_BUTTON",
                                          "SKIN_PURCHASED", "STAR_GAINED", "UI_TAP" })
        {
            // UI_TAP, for example, yields Sounds/UI_TAP as an AudioClip.
            yield return new object[] { "Sounds/" + effect, typeof(AudioClip) };
        }
    }

    [Theory]
    [MemberData(nameof(Paths))]
    public void EveryPathTheCodeNamesLoads(string path, Type type)
    {
        // Resources.Load returns null when no asset of that type sits at the path, so the null
        // check catches a missing asset and a mistyped one alike.
        UnityEngine.Object loaded = Resources.Load(path, type);

        Assert.NotNull(loaded);
        Assert.IsAssignableFrom(type, loaded);
    }

    [Fact]
    public void EveryEndlessLevelAndChallengePatternLoadsAsLevelData()
    {
        // Levels 1 up to MAX_LEVEL − 1 are loaded, MAX_LEVEL itself excluded; each needs pieces
        // with ids 0 to 6, matching the seven piece prefabs.
        for (int level = 1; level < GameConfig.MAX_LEVEL; level++)
        {
            LevelData data = LevelManager.LoadEndlessLevel(level);
            Assert.NotEmpty(data.pieces);
            Assert.All(data.pieces, piece => Assert.InRange(piece.pieceID, 0, 6));
        }

        ChallengeManager challengeManager = new ChallengeManager();
        challengeManager.LoadChallenges();
        List<ChallengeData> catalog = challengeManager.GetChallengeGenerator().challengeData;

        // The grid keeps 12 buttons live, so its scroll window needs more levels than that.
        Assert.True(catalog.Count > 12);
        // Challenge ids must run 1, 2, 3 … in catalogue order with no gap or duplicate;
        // Assert.Equal compares the two sequences item by item.
        Assert.Equal(Enumerable.Range(1, catalog.Count), catalog.Select(challenge => challenge.id));
        Assert.All(catalog.SelectMany(challenge => challenge.challengePatternData), pattern =>
        {
            // A pattern's challenge value is loaded as an endless level number, so it must name an
            // existing level.
            Assert.NotNull(LevelManager.LoadEndlessLevel(pattern.challenge));
            Assert.InRange(pattern.challengePattern, 0, 1);
        });
    }

    [Fact]
    public void EverySkinIndexesItsThemeAndCarriesItsArt()
    {
        SkinGenerator skins = Resources.Load<SkinGenerator>("SkinGenerator");
        Theme themes = Resources.Load<Theme>("Themes");

        for (int i = 0; i < skins.skinData.Length; i++)
        {
            SkinGenerator.SkinData skin = skins.skinData[i];
            // ThemeManager looks skins up by id as an index, and ThemeElement indexes themes by themeId.
            Assert.Equal(i, skin.id);
            Assert.NotNull(skin.sprite);
            Assert.NotNull(themes.themes[skin.themeId].backgroundSprite);
        }
        // At least one skin must carry a non-empty start date and end date.
        Assert.Contains(skins.skinData, skin => skin.startDate != string.Empty && skin.endDate != string.Empty);
    }

    [Fact]
    public void EveryPooledPrefabReturnsToItsOwnPool()
    {
        // This test runs without a game, so the engine is reset and the pool is built under a
        // fresh Pool transform.
        EngineLoop.Reset();
        GameConfig.InitializeObjectPool(new GameObject("Pool").transform);

        foreach (string key in PoolKeys)
        {
            // PooledObject.ReturnObject hands the object back under its objectKey.
            GameObject pooled = ObjectPool.GetInstance().GetObject(key);
            Assert.Equal(key, pooled.GetComponent<PooledObject>().objectKey);
        }
    }
}
