/*
 * Checks the menu scene: the loading screen, main menu, level and plane selection, settings,
 * links, ads and store. Each step is a click built from the Menu prefix plus a method name and its
 * argument. Saved preferences are written before a step to set up what a launch or screen reads,
 * then read back afterwards. Coins start at 500 on a first run. Ads, billing and links are checked
 * through the lines they print, which begin "Ad:", "Billing:" and "OpenURL".
 */
using System.Linq;
using ConsoliGSS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Followed by a method name and, where the method takes one, a space-separated argument.
    /// </summary>
    const string Menu = "click Menus_Script_Handler ";

    [Fact]
    public void Opening_the_menu_shows_the_loading_screen_then_the_main_menu_with_the_first_run_coins()
    {
        // Right after launch, before any wait, the loading screen and a banner ad are up; after 4
        // seconds the main menu replaces the loading screen.
        Assert.True(Shown("loadingScreenObject"));
        Assert.Contains("Ad: banner", Printed);
        string printed = Run("wait 4", "look");
        Assert.False(Shown("loadingScreenObject"));
        Assert.Contains("totalCoinsEarned_text \"500\"", printed);
        Assert.Contains("SoundManager (playing menu music, volume 1)", printed);
        Assert.True(Shown("removeAds"));
    }

    [Fact]
    public void A_new_launch_applies_what_was_saved_and_grants_no_second_coins()
    {
        PlayerPrefs.SetFloat("savedVolume", 0.3f);
        PlayerPrefs.SetFloat("savedMusicVolume", 0.6f);
        PlayerPrefs.SetInt("totalCoins_Earned", 20);
        PlayerPrefs.SetInt("RemoveAds", 1);
        // Only output printed after this length is searched, so a banner from the first launch
        // does not count.
        int printedBefore = Printed.Length;
        Program.Start(keepSaved: true);
        // The relaunch keeps the saved values and applies them: 0.3 to the volume slider and the
        // listener, 0.6 to the music slider, and 20 coins in place of the first-run 500.
        Assert.Equal(0.3f, Of<Slider>("volumeSilder").value);
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.6f, Of<Slider>("musicSilder").value);
        Assert.Equal(20, Coins);
        Assert.Equal("20", Of<Text>("totalCoinsEarned_text").text);
        // The saved RemoveAds value of 1 hides the remove-ads button and stops the banner.
        Assert.False(Shown("removeAds"));
        Assert.DoesNotContain("Ad: banner", Printed.Substring(printedBefore));
    }

    [Fact]
    public void Level_selection_enables_the_unlocked_levels_and_hides_the_unlock_buttons_once_all_are()
    {
        PlayerPrefs.SetInt("unlockLevel", 3);
        Run(Menu + "playButton");
        Assert.True(Shown("level_selection"));
        Assert.False(Shown("main_menu_screen"));
        // With unlockLevel 3, exactly levels 1 to 3 of the ten buttons are interactable.
        Assert.Equal(3, Enumerable.Range(1, 10).Count(i => Of<Button>("Level_" + i).interactable));
        Assert.False(Of<Button>("Level_4").interactable);
        Assert.True(Shown("unlockAllButton") && Shown("rewardedAdsButton"));
        PlayerPrefs.SetInt("unlockLevel", 10);
        Run(Menu + "backButton", Menu + "playButton");
        Assert.True(Of<Button>("Level_10").interactable);
        // The unlock buttons stay until unlockLevel reaches 10; reopening the selection with
        // backButton and playButton applies the new value.
        Assert.False(Shown("unlockAllButton") || Shown("rewardedAdsButton"));
    }

    [Fact]
    public void Playing_a_level_opens_plane_selection_with_the_bought_planes_unlocked_but_level_5_loads_at_once()
    {
        PlayerPrefs.SetString("unlockedPlane_2", "yes");
        PlayerPrefs.SetString("unlockedPlane_5", "yes");
        Run(Menu + "playButton", Menu + "PlayLevel 3");
        Assert.True(Shown("planeSelection"));
        Assert.False(Shown("level_selection"));
        Assert.Equal("500", Of<Text>("planeSelection_Coins").text);
        // Planes 2 and 5 were saved as bought, so their locks are hidden; plane 1 is still locked.
        Assert.Equal(new[] { true, false, true, true, false }, Enumerable.Range(1, 5).Select(i => Shown("Lock_" + i)));
        // Escape leaves plane selection for level selection. Level 5 then skips plane selection
        // and opens gameplay directly, saving 5 as the selected level.
        Run("key Escape", Menu + "PlayLevel 5");
        Assert.Equal(5, PlayerPrefs.GetInt("Selected_level"));
        Assert.True(Shown("Gameplay"));
        Assert.False(Shown("Canvas"));
    }

    [Fact]
    public void Choosing_a_plane_shows_it_and_starts_the_level_only_when_it_is_unlocked()
    {
        PlayerPrefs.SetString("unlockedPlane_3", "yes");
        Run(Menu + "PlayLevel 2", Menu + "planeSelectedStartPlaying 2");
        // Of Plane_0 to Plane_5, only the chosen one is shown.
        Assert.Equal(new[] { "Plane_2" }, Enumerable.Range(0, 6).Select(i => "Plane_" + i).Where(Shown));
        Assert.False(Shown("startPlaying_Level"));
        Assert.True(Of<Button>("unlockPlaneButton").interactable);
        // Plane 2 is locked, so starting is hidden and its cost of 1000 is offered for unlocking.
        Assert.Equal("1000", Of<Text>("planeLockedToBeUnlocked").text);
        // Plane 0 counts as unlocked without a purchase, and plane 3 was saved as bought, so both
        // can start at once.
        foreach (int plane in new[] { 0, 3 })
        {
            Run(Menu + "planeSelectedStartPlaying " + plane);
            Assert.True(Shown("startPlaying_Level"));
            Assert.False(Shown("planeCost"));
            Assert.False(Of<Button>("unlockPlaneButton").interactable);
        }
        Run(Menu + "startPlayingGame");
        Assert.True(Shown("Gameplay"));
    }

    [Fact]
    public void Unlocking_a_plane_with_enough_coins_takes_its_cost_and_keeps_it_unlocked()
    {
        PlayerPrefs.SetInt("totalCoins_Earned", 3100);
        Run(Menu + "PlayLevel 2", Menu + "planeSelectedStartPlaying 5", Menu + "unlockPlane");
        // Plane 5 costs 3000, worked out as 3100 minus the 100 left.
        Assert.Equal(100, Coins);
        Assert.Equal("yes", PlayerPrefs.GetString("unlockedPlane_5"));
        Assert.Equal("You have sucessfully unlocked Plane_5 Do you want to use it now?", Of<Text>("confirmMessage").text);
        Run(Menu + "yesPlaneConfirmation", Menu + "planeSelectedStartPlaying 5");
        Assert.False(Shown("notEnoughCoins"));
        Assert.False(Shown("Lock_5"));
        Assert.True(Shown("startPlaying_Level"));
    }

    [Fact]
    public void Unlocking_a_plane_without_enough_coins_offers_the_store()
    {
        Run(Menu + "PlayLevel 2", Menu + "planeSelectedStartPlaying 2", Menu + "unlockPlane");
        // With 500 coins against plane 2's cost of 1000, nothing is taken and a not-enough-coins
        // message is shown.
        Assert.Equal(500, Coins);
        Assert.StartsWith("You do not enough coins", Of<Text>("confirmMessage").text);
        Run(Menu + "noPlaneConfirmation");
        Assert.False(Shown("notEnoughCoins") || Shown("store"));
        // Confirming the message opens the store in place of plane selection, and plane 2 stays
        // unsaved, reading as the empty default.
        Run(Menu + "unlockPlane", Menu + "yesPlaneConfirmation");
        Assert.True(Shown("store"));
        Assert.False(Shown("planeSelection") || Shown("notEnoughCoins"));
        Assert.Equal("", PlayerPrefs.GetString("unlockedPlane_2"));
    }

    [Fact]
    public void Back_goes_up_a_screen_at_a_time_and_asks_for_the_exit_ad_on_the_main_menu()
    {
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        Run(Menu + "playButton", Menu + "PlayLevel 2", "key Escape");
        Assert.True(Shown("level_selection"));
        Assert.False(Shown("planeSelection"));
        // ChartBoastPart 1 makes back from level selection print the first interstitial.
        Assert.Contains("Ad: interstitial 1", Run(Menu + "backButton"));
        Assert.True(Shown("main_menu_screen"));
        Assert.False(Shown("level_selection"));
        // This round climbs from plane selection to the main menu with backButton, Escape and
        // Escape. No interstitial is printed; the last Escape on the main menu asks for the exit
        // ad.
        string printed = Run(Menu + "playButton", Menu + "PlayLevel 2", Menu + "backButton", "key Escape", "key Escape");
        Assert.True(Shown("main_menu_screen"));
        Assert.DoesNotContain("interstitial", printed);
        Assert.Contains("Ad: exit ad", printed);
    }

    [Fact]
    public void Settings_set_the_quality_and_save_the_volumes()
    {
        Run(Menu + "settingsDialoug true");
        Assert.True(Shown("settings_Dialoug"));
        // Options 1, 2 and 3 map to quality levels 1, 3 and 5, and each shows only its own check
        // mark.
        foreach (var (option, level, check) in new[] { (1, 1, "lowCheck"), (2, 3, "mediumCheck"), (3, 5, "highCheck") })
        {
            Run(Menu + "changeQuality_Settings " + option);
            Assert.Equal(level, QualitySettings.GetQualityLevel());
            Assert.Equal(new[] { check }, new[] { "lowCheck", "mediumCheck", "highCheck" }.Where(Shown));
        }
        // After option 4, the level is still 5 with the high check shown.
        Run(Menu + "changeQuality_Settings 4");
        Assert.Equal(5, QualitySettings.GetQualityLevel());
        Assert.True(Shown("highCheck"));
        // The volume goes to the listener and the music to the music source. Both are saved, and
        // the music slider shows the music value.
        Run("click SoundManager_Script set_AudioListinerVolume 0.25", "click SoundManager_Script set_AudioListinerMusic 0.5", Menu + "settingsDialoug false");
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("savedVolume"));
        Assert.Equal(0.5f, SoundManager_Script._instance.musicSource.volume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("savedMusicVolume"));
        Assert.Equal(0.5f, Of<Slider>("musicSilder").value);
        Assert.False(Shown("settings_Dialoug"));
    }

    [Fact]
    public void About_us_shows_its_text_without_the_interactive_buttons()
    {
        // The dialog's text begins with "Fly through the goals", and the social buttons inside it
        // stay hidden.
        Assert.Contains("aboutUs_Text_UI \"Fly through the goals", Run(Menu + "aboutUsDialoug true", "look"));
        Assert.False(Shown("aboutUs_Facebook") || Shown("aboutUs_Twitter"));
        Run(Menu + "aboutUsDialoug false");
        Assert.False(Shown("aboutUs_Dialoug"));
    }

    [Fact]
    public void Links_open_their_addresses()
    {
        string printed = Run(Menu + "visitFacebook", Menu + "visitYoutube", Menu + "visitTwitter", Menu + "visitGooglePlus",
            Menu + "privacyPolicy https://privacy.example/game", Menu + "rateUSButton", Menu + "moreAppsButton");
        // Each link prints one OpenURL line, in click order. Substring(8) strips the 8-character
        // "OpenURL " prefix, and privacyPolicy opens the address it is given.
        Assert.Equal(new[] { "https://facebook.example/game", "https://youtube.example/game", "https://twitter.example/game", "https://plus.example/game",
            "https://privacy.example/game", "https://store.example/rate/game", "https://store.example/developer" },
            printed.Split('\n').Where(l => l.StartsWith("OpenURL ")).Select(l => l.Substring(8).Trim()));
    }

    [Fact]
    public void A_rewarded_ad_unlocks_one_more_level_until_every_level_is_unlocked()
    {
        Run(Menu + "playButton", Menu + "showRewardedAd");
        // From a first run, one rewarded ad raises unlockLevel to 2 and enables Level_2.
        Assert.Equal(2, PlayerPrefs.GetInt("unlockLevel"));
        Assert.True(Of<Button>("Level_2").interactable);
        Assert.True(Shown("rewardedAdsButton"));
        PlayerPrefs.SetInt("unlockLevel", 9);
        // From 9, the ad reaches 10, enabling every level and hiding the rewarded-ad button.
        Run(Menu + "showRewardedAd");
        Assert.True(Of<Button>("Level_10").interactable);
        Assert.False(Shown("rewardedAdsButton"));
    }

    [Fact]
    public void The_store_rewarded_ad_adds_200_coins_even_once_every_level_is_unlocked()
    {
        PlayerPrefs.SetInt("unlockLevel", 10);
        // The store's own rewarded ad still adds 200 coins (500 to 700) when no level is left to
        // unlock, and updates both coin texts.
        Run(Menu + "storeState true", "click MyStoreHandler showRewardedAd");
        Assert.True(Shown("store"));
        Assert.Equal(700, Coins);
        Assert.Equal("700", Of<Text>("totalCoinsEarned_text").text);
        Assert.Equal("700", Of<Text>("planeSelection_Coins").text);
        Run(Menu + "storeState false");
        Assert.False(Shown("store"));
    }

    [Fact]
    public void Purchases_are_answered_unpaid_and_a_restore_restores_nothing()
    {
        string printed = Run("activate inAppSheet", "click MyStoreHandler handlerIAPItem coins_5000",
            Menu + "handlerIAPItem remove_ads", "click MyStoreHandler RestoreButtonClick");
        Assert.False(Shown("inAppSheet"));
        Assert.Contains("Billing: remove_ads not paid", printed);
        Assert.Contains("Billing: nothing to restore", printed);
        Assert.Equal(500, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
    }

    [Fact]
    public void A_successful_purchase_applies_its_item()
    {
        var store = MyStoreHandler.myStoreInstance;
        Run(Menu + "playButton");
        // Calling PurchaseSuccessful directly skips billing and applies each item at once.
        store.PurchaseSuccessful("unlock_all_levels");
        Assert.True(Of<Button>("Level_10").interactable);
        store.PurchaseSuccessful("coins_10000");
        // coins_10000 raises the first-run 500 coins to 4500.
        Assert.Equal(4500, Coins);
        Assert.Equal("4500", Of<Text>("totalCoinsEarned_text").text);
        store.PurchaseSuccessful("unlock_all_planes");
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal("yes", PlayerPrefs.GetString("unlockedPlane_" + i)));
        store.PurchaseSuccessful("remove_ads");
        Assert.False(Shown("removeAds"));
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        // After remove_ads, even ChartBoastPart 1 gives no interstitial on back.
        Assert.DoesNotContain("interstitial", Run(Menu + "backButton"));

        PlayerPrefs.DeleteAll();
        // With every saved value cleared, unlock_everything alone sets all levels, no ads and
        // every plane.
        store.PurchaseSuccessful("unlock_everything");
        Assert.Equal(10, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        Assert.Equal("yes", PlayerPrefs.GetString("unlockedPlane_5"));
        Assert.False(Shown("unlockAllButton"));
    }
}
