using System;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 12, 14, 15 and 18 (skins, remove ads, settings, notifications) as a player runs them from the main menu.
/// </summary>
[Collection("Engine")]
public class JobsShopTests
{
    private static string BackgroundSprite()
    {
        return GameObject.Find("Background").GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void SkinBoughtWithStarsIsSelectedWornByTheTargetAndBringsItsTheme()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            GameServices.GetDB().SetInt(GameConfig.STAR_KEY, 100, true);
            game.Restart();
            Assert.Equal("Background0", BackgroundSprite());

            game.Click("SkinShopButton");
            game.Click("Skin Button 4");
            game.Wait(1);

            string shop = game.Screen();
            Assert.Contains("text StarText: \"25\"", shop);
            Assert.Contains("text openedSkin: \"2/29\"", shop);
            Assert.Equal(4, GameServices.GetSkinManager().GetSkinId());
            Assert.Equal("Background1", BackgroundSprite());

            game.Click("BackToHome");
            game.Click("PlayButton");
            game.Wait(1);
            GameObject target = GameObject.Find("Target0Prefab(Clone)");
            Assert.Equal("Skin4", target.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void DatedSkinSwitchesOnInItsWindowAndBackToTheHandPickedSkinAfterIt()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            SkinGenerator.SkinData[] skins = GameServices.GetSkinManager().GetSkinGenerator().skinData;
            int dated = skins.Length - 1;
            Assert.True(skins[dated].isFiller);
            skins[dated].startDate = DateTime.Now.AddDays(-1).ToString("dd MMM yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);

            game.Commands.Pause(true);
            game.Commands.Pause(false);
            Assert.Equal(dated, GameServices.GetSkinManager().GetSkinId());
            Assert.Equal("Background2", BackgroundSprite());

            skins[dated].endDate = DateTime.Now.AddMinutes(-1).ToString("dd MMM yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
            game.Commands.Pause(true);
            game.Commands.Pause(false);
            Assert.Equal(0, GameServices.GetSkinManager().GetSkinId());
            Assert.Equal("Background0", BackgroundSprite());
        }
    }
}
