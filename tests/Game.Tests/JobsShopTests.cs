/*
 * Drives the game as a player would through the skin shop, a dated skin, the remove-ads purchase,
 * the settings menu and reminder scheduling, checking screen text, stored values, log lines and
 * scheduled notifications after each step. Each test starts its own game with
 * GameHarness.StartGame inside a using block, so the harness is disposed when the test ends. Two
 * helpers read engine state: the sorted ids of scheduled Android notifications and the sprite name
 * on the Background image, which tells which theme is active. Tests that seed the database call
 * Restart before asserting on the menus that show those values.
 */
using System;
using System.Linq;
using Area730.Notifications;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 12, 14, 15 and 18 (skins, remove ads, settings, notifications) as a player runs them from the main menu.
/// </summary>
[Collection("Engine")]
public class JobsShopTests
{
    /// <summary>
    /// Collects the id of every scheduled notification and sorts it ascending, so tests compare
    /// against a fixed array whatever order scheduling used; an empty schedule gives an empty
    /// array.
    /// </summary>
    private static int[] NotificationIds()
    {
        return AndroidNotifications.Scheduled.Select(n => n.id).OrderBy(id => id).ToArray();
    }

    /// <summary>
    /// Reads the sprite name of the Image on the object named Background; GameObject.Find returns
    /// null when no such object exists, so this throws on a screen without one.
    /// </summary>
    private static string BackgroundSprite()
    {
        return GameObject.Find("Background").GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void SkinBoughtWithStarsIsSelectedWornByTheTargetAndBringsItsTheme()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // 55 stars are left: still enough for another skin, which the hidden main menu's badge counts.
            GameServices.GetDB().SetInt(GameConfig.STAR_KEY, 130, true);
            // Restart so the menus read the seeded 130 stars; with 55 left afterwards, skin 4
            // costs 130 − 55 = 75 stars here.
            game.Restart();
            Assert.Equal("Background0", BackgroundSprite());

            game.Click("SkinShopButton");
            // Tapping the skin buys and selects it; the one-second wait lets the purchase and
            // theme change play out over frames before the screen is read.
            game.Click("Skin Button 4");
            game.Wait(1);

            string shop = game.Screen();
            Assert.Contains("text StarText: \"55\"", shop);
            // Two skins count as opened after this purchase, out of 29.
            Assert.Contains("text openedSkin: \"2/29\"", shop);
            Assert.Equal(4, GameServices.GetSkinManager().GetSkinId());
            // Skin 4 brings the theme with Background1, replacing the Background0 seen before
            // buying.
            Assert.Equal("Background1", BackgroundSprite());

            game.Click("BackToHome");
            // The badge is read from the menu manager's active menu; the cast holds only if
            // BackToHome really returned to MainMenu, otherwise it throws.
            MainMenu main = (MainMenu)Main.GetInstance().menuManager.activeMenu;
            Assert.Equal("3", main.NewSkinsImage.GetComponentInChildren<Text>().text);
            game.Click("PlayButton");
            game.Wait(1);
            // Unity names an instantiated copy with a (Clone) suffix; the first child's sprite
            // shows the skin the target wears.
            GameObject target = GameObject.Find("Target0Prefab(Clone)");
            Assert.Equal("Skin4", target.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            // The run must also leave no exception recorded by the engine loop.
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void DatedSkinSwitchesOnInItsWindowAndBackToTheHandPickedSkinAfterIt()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // The last skin in the generator's array is taken as the dated one and must be marked
            // as filler.
            SkinGenerator.SkinData[] skins = GameServices.GetSkinManager().GetSkinGenerator().skinData;
            int dated = skins.Length - 1;
            Assert.True(skins[dated].isFiller);
            // The start is written one day back, formatted with the invariant culture so the month
            // name does not depend on the machine's locale.
            skins[dated].startDate = DateTime.Now.AddDays(-1).ToString("dd MMM yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);

            // A pause followed by a resume is the step the test uses to have the game look at the
            // dates again without a restart.
            game.Commands.Pause(true);
            game.Commands.Pause(false);
            Assert.Equal(dated, GameServices.GetSkinManager().GetSkinId());
            Assert.Equal("Background2", BackgroundSprite());

            // An end one minute in the past closes the window; after the next pause and resume the
            // selection falls back to skin 0 with its Background0 theme.
            skins[dated].endDate = DateTime.Now.AddMinutes(-1).ToString("dd MMM yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
            game.Commands.Pause(true);
            game.Commands.Pause(false);
            Assert.Equal(0, GameServices.GetSkinManager().GetSkinId());
            Assert.Equal("Background0", BackgroundSprite());
        }
    }

    [Fact]
    public void RemoveAdsAnsweredUnpaidShowsTheErrorPopupAndAPaidPurchaseStaysAfterARestart()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // The try/finally puts the static testPurchasesSucceed flag back to false even when an
            // assertion fails, so it cannot carry into later tests in the Engine collection.
            try
            {
                game.Click("RemoveAdsButton");
                Assert.Contains("text CurrencyText: \"$0.99 ?\"", game.Screen());
                // With testPurchasesSucceed still false, the purchase comes back unpaid; the
                // half-second wait gives that answer time to raise the error popup.
                game.Click("BuyButton");
                game.Wait(0.5f);

                string popup = game.Screen();
                Assert.Contains("menu: CustomPopup", popup);
                Assert.Contains("text HeaderText: \"Error\"", popup);
                Assert.False(GameServices.GetStoreManager().hasRemoveAds);
                // The unpaid answer leaves ads on, so the banner is still shown.
                Assert.True(MoPub.IsBannerShown);

                game.Click("OkButton");
                // OK closes the popup and leaves the RemoveAds menu open for a second attempt.
                Assert.Contains("menu: RemoveAds", game.Screen());
                // The flag is true only around this purchase and is cleared before Restart, so the
                // checks after the restart see what the paid purchase stored.
                GoogleIAB.testPurchasesSucceed = true;
                game.Click("BuyButton");
                game.Wait(0.5f);
                GoogleIAB.testPurchasesSucceed = false;
                game.Restart();

                // After the restart the store manager, the stored ADS_ENABLED setting and the
                // banner all reflect the purchase.
                Assert.True(GameServices.GetStoreManager().hasRemoveAds);
                Assert.False(GameServices.GetDB().GetBool(SettingsType.ADS_ENABLED, true));
                Assert.False(MoPub.IsBannerShown);
            }
            finally
            {
                GoogleIAB.testPurchasesSucceed = false;
            }
        }
    }

    [Fact]
    public void SettingsTurnSoundAndRemindersOffAndOnOpenCreditsMailRateAndPrivacy()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            game.Click("SettingsButton");
            // Reminders start enabled in a fresh game.
            Assert.True(GameServices.GetNotifications().isEnabled);
            game.Click("SoundButton");
            // Tap sounds are counted after the sound button has turned effects off, so the
            // NotificationButton click that follows must add no UI_TAP line.
            int taps = EngineLoop.LogLines.Count(line => line.Contains("PlayOneShot(UI_TAP)"));
            game.Click("NotificationButton");
            Assert.Equal(taps, EngineLoop.LogLines.Count(line => line.Contains("PlayOneShot(UI_TAP)")));
            Assert.False(GameServices.GetDB().GetBool(SettingsType.SFX, true));
            Assert.False(GameServices.GetNotifications().isEnabled);

            // Turning reminders back on schedules ids 1, 3 and 7 beside 100; turning them off
            // again removes those three and leaves 100 in place.
            game.Click("NotificationButton");
            Assert.Equal(new[] { 1, 3, 7, 100 }, NotificationIds());
            game.Click("NotificationButton");
            Assert.Equal(new[] { 100 }, NotificationIds());

            game.Click("ContactUsButton");
            game.Click("RateUsButton");
            game.Click("PrivacySettingsButton");
            // The three buttons each log one OpenURL line in click order: the contact mail, the
            // store page, then the privacy one, whose content is not checked.
            string[] urls = EngineLoop.LogLines.Where(line => line.Contains("Application.OpenURL(")).ToArray();
            Assert.Equal(3, urls.Length);
            Assert.Contains("mailto:", urls[0]);
            // The mail text is URL-encoded, so spaces appear as %20; it must carry the user id and
            // the app version.
            Assert.Contains("User%20ID:%20" + GameServices.GetUserService().GetUserID(), urls[0]);
            Assert.Contains("Version:%20" + AppSettings.version, urls[0]);
            Assert.Contains("play.google.com/store/apps/details", urls[1]);

            game.Click("AboutUsButton");
            Assert.Contains("menu: Credits (CreditsMenu)", game.Screen());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void RemindersAreScheduledInTheBackgroundClearedOnReturnAndNotSetOnceTurnedOff()
    {
        using (GameHarness game = GameHarness.StartGame())
        {
            // At start only notification 100 is scheduled.
            Assert.Equal(new[] { 100 }, NotificationIds());

            // Sending the game to the background schedules reminders 1, 3 and 7; for id 3 the
            // delay rounds to three days.
            game.Commands.Pause(true);
            Assert.Equal(new[] { 1, 3, 7, 100 }, NotificationIds());
            Assert.Equal(3, Math.Round(AndroidNotifications.Scheduled.First(n => n.id == 3).delay.TotalDays));
            // Coming back removes those reminders and leaves 100.
            game.Commands.Pause(false);
            Assert.Equal(new[] { 100 }, NotificationIds());

            game.Click("SettingsButton");
            // With reminders turned off in settings, going to the background schedules none of
            // them.
            game.Click("NotificationButton");
            game.Commands.Pause(true);
            Assert.Equal(new[] { 100 }, NotificationIds());
        }
    }
}
