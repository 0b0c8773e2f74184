/*
 * Drives the title menu, the loading screen, the world map and its hero, upgrade, shop, wiki and
 * settings rooms. It checks both what these screens show and the PlayerPrefs they write. Each test
 * seeds the saved values the screens read on load and moves through scenes and clicks with the
 * shared Play helpers. It then reads the save back with Pref and the analytics log with Logged.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-8 (menu, loading, world map and its rooms) and the saved values they rest on.</summary>
public class MenuAndMapTests : Play
{
    /// <summary>
    /// A missing key reads as 0, which the fresh-save and reset checks rely on.
    /// </summary>
    static int Pref(string k) => PlayerPrefs.GetInt(k, 0);
    /// <summary>
    /// True when any logged event has a parameter whose value equals label. string.Equals compares
    /// the text, so a boxed string matches and a value of any other type never does.
    /// </summary>
    static bool Logged(string label) => FirebaseAnalytics.Events.Any(e => e.parameters.Any(p => label.Equals(p.Value)));

    [Fact]
    public void TitleMenuWaitsAsksTheModeOnceAndGoesOnThroughTheStory()
    {
        // An old version string next to saved stars should wipe the progress at start, so stars_1
        // reads 0 afterwards.
        PlayerPrefs.SetString("version", "0.9");
        PlayerPrefs.SetInt("stars_1", 3);
        // OnStart at two seconds does nothing. Only after 3.1 seconds in all does it open the mode
        // choice.
        Run("scene Menu", "wait 2", "click Menu OnStart");
        Assert.False(On("GameMode"));
        Assert.Equal(0, Pref("stars_1"));
        Run("wait 1.1", "click Menu OnStart");
        Assert.True(On("GameMode"));
        // Impossible saves game_mode 2, logs "hard mode" and opens the story. Escape then brings
        // up the exit popup, and a second Escape closes it.
        Run("click Menu Impossible", "key Escape");
        Assert.Equal(2, Pref("game_mode"));
        Assert.True(On("Story") && On("ExitPopup") && Logged("hard mode"));
        Run("key Escape");
        Assert.False(On("ExitPopup"));
        Run("click Story OnContinue", "wait 4");
        Assert.Equal("MapSelect", Application.loadedLevelName);

        // A second start skips the mode choice and goes straight to the story, where Escape no
        // longer opens the exit popup. play_count shows that both starts were counted.
        Run("scene Menu", "wait 3.1", "click Menu OnStart", "key Escape");
        Assert.True(On("Story"));
        Assert.False(On("GameMode") || On("ExitPopup"));
        Assert.Equal(2, Pref("play_count"));
    }

    [Fact]
    public void LoadingClosesOnceThenShowsLoadingForThreeSeconds()
    {
        // Only the first Close counts. The scene is still Loading at 0.5 and 3.3 seconds and
        // reaches MapSelect, not Map3, by 3.8.
        Run("scene Menu", "click Loading Close MapSelect", "click Loading Close Map3", "wait 0.5");
        Assert.Equal("Loading", Application.loadedLevelName);
        Run("wait 2.8");
        Assert.Equal("Loading", Application.loadedLevelName);
        Run("wait 0.5");
        Assert.Equal("MapSelect", Application.loadedLevelName);
    }

    [Fact]
    public void WorldMapShowsReachedLevelsTheirMarksAndScrollsWithinBounds()
    {
        // Level 3 is the newest one reached and level 1 was won in mode 2 with three stars. Level
        // 2 has two stars but no done flag yet.
        foreach (var (k, v) in new[] { ("current_level", 3), ("map_level", 2), ("stars_1", 3), ("done_1", 1), ("done_mode_1", 2), ("stars_2", 2) })
            PlayerPrefs.SetInt(k, v);
        Run("scene MapSelect", "wait 0.1");
        // Loading the map should mark level 3 as new, raise map_level from 2 to 3 and set done_2,
        // while level 4 stays hidden.
        Assert.True(On("Level3") && Plays("Level3", "new_mission") && Plays("Level2", "mission_done") && Plays("Level1", "mission_done_idle"));
        Assert.False(On("Level4") || On("FirstHint"));
        Assert.Equal(3, Pref("map_level"));
        Assert.Equal(1, Pref("done_2"));
        Assert.True(On("Level1Star3"));
        Assert.Equal("impossible", Find("Level1").GetComponent<ButtonLevel>().doneFlag.GetComponent<Image>().sprite.name);
        // Level 2's stars show only after the two-second wait, while level 1's show at once.
        Run("wait 2");
        Assert.True(On("Level2Star2"));
        Assert.False(On("Level2Star3"));

        // A 100 drag moves the levels to y 100, and a further 500 stops at 239, the upper bound.
        // With a level popup open, dragging is ignored.
        Run("drag 100");
        Assert.Equal(100, Find("Levels").transform.localPosition.y, 3);
        Run("drag 500");
        Assert.Equal(239, Find("Levels").transform.localPosition.y, 3);
        Run("click Level1 OnClick", "drag -100");
        Assert.Equal(239, Find("Levels").transform.localPosition.y, 3);
        // Escape first closes the popup, then leaves the map for the menu.
        Run("key Escape");
        Assert.False(On("LevelInfo"));
        Run("key Escape");
        Assert.Equal("Menu", Application.loadedLevelName);

        // firstIndex 3 opens the shop room on load and is reset to 0, so the next visit opens no
        // room.
        MapController.firstIndex = 3;
        Run("scene MapSelect", "wait 1");
        Assert.True(On("ShopItem") && Logged("shop item"));
        Assert.False(On("UpgradeRoom"));
        Assert.Equal(0, MapController.firstIndex);
    }

    [Fact]
    public void LevelPopupShowsTheLevelSwitchesModeAndStartsItsBattle()
    {
        // Saved mode 2 makes the popup's mode switch start off. Switching turns it on and saves
        // mode 1.
        PlayerPrefs.SetInt("current_level", 3);
        PlayerPrefs.SetInt("stars_3", 2);
        PlayerPrefs.SetInt("game_mode", 2);
        Run("scene MapSelect", "click Level3 OnClick");
        Assert.True(On("LevelStar2") && Plays("LevelMode", "TurnOff"));
        Assert.False(On("LevelStar3"));
        Assert.Equal("STORY 3: The Old Bridge", Txt("LevelTitle"));
        Assert.StartsWith("They gather", Txt("LevelStory"));
        Assert.Equal("minimap3", Find("Minimap").GetComponent<Image>().sprite.name);
        Assert.Equal("Battle", Txt("LevelButton"));
        Run("click LevelInfo SwitchGameMode");
        Assert.True(Plays("LevelMode", "TurnOn"));
        Assert.Equal(1, Pref("game_mode"));
        Run("click LevelInfo Close");
        Assert.False(On("LevelInfo"));

        // Level 12's button reads "Comming soon" and Battle keeps the map open. Level 3's button
        // loads Map3 and records selectedLevel.
        Run("click Level12 OnClick", "click LevelInfo OnClick", "wait 4");
        Assert.Equal("Comming soon", Txt("LevelButton"));
        Assert.Equal("MapSelect", Application.loadedLevelName);
        Run("click Level3 OnClick", "click LevelInfo OnClick", "wait 4");
        Assert.Equal("Map3", Application.loadedLevelName);
        Assert.Equal(3, LevelInfo.selectedLevel);
    }

    [Fact]
    public void HeroRoomShowsLocksAndTickAndChoosesOnlyUnlockedHeroes()
    {
        // With Nova unlocked and hero 2 chosen, the room ticks Nova and keeps Podi locked.
        PlayerPrefs.SetInt("unlock_NOVA", 1);
        PlayerPrefs.SetInt("selected_hero", 2);
        Run("scene MapSelect", "wait 1");
        Assert.False(On("HeroRoom"));
        Run("click Map OnHeroRoomClick");
        Assert.True(On("Hero_NOVATick") && On("Hero_PODILock"));
        Assert.False(On("Hero_CAPTAIN_LEOTick") || On("Hero_NOVALock"));
        Assert.Equal("Nova", Txt("HeroName"));
        // Choosing Zack saves index 1 and moves the tick, while choosing the locked Podi leaves
        // index 1 in place.
        Run("click Hero_ZACK OnClick", "click HeroRoomInfo OnChoose");
        Assert.Equal("Zack", Txt("HeroName"));
        Assert.Equal(1, Pref("selected_hero"));
        Assert.True(On("Hero_ZACKTick"));
        Assert.False(On("Hero_NOVATick"));
        Run("click Hero_PODI OnClick", "click HeroRoomInfo OnChoose", "click HeroRoom Deactive");
        Assert.Equal(1, Pref("selected_hero"));
        Assert.False(On("HeroRoom"));
    }

    [Fact]
    public void UpgradeRoomBuysTheNextNodeWithPointsAndResetRefundsAll()
    {
        // Six stars with CANON node 1 owned leave 5 points, so that node costs 1. Canon 2 costs 2,
        // leaving 3 points and upgrade_CANON at 2. ResetPoint returns all 6 and clears
        // upgrade_CANON to 0.
        PlayerPrefs.SetInt("stars_1", 3);
        PlayerPrefs.SetInt("stars_2", 3);
        PlayerPrefs.SetInt("upgrade_CANON", 1);
        Run("scene MapSelect", "click Map OnUpgradeRoomClick", "wait 1");
        Assert.True(On("UpgradeRoom") && On("Up_CANON2Bg") && On("Up_CANON3Locked"));
        Assert.False(On("Up_CANON1Bg") || On("Up_CANON1Locked") || On("Up_CANON1Cost"));
        Assert.Equal("5", Txt("UpgradePoints"));
        Run("click Up_BASE1 OnClick", "click InfoUpgrade OnUpgrade", "click Up_CANON2 OnClick");
        Assert.Equal("5", Txt("UpgradePoints"));
        Assert.Equal("Canon 2", Txt("UpgradeTitle"));
        Assert.Equal("2", Txt("UpgradeCost"));
        Run("click InfoUpgrade OnUpgrade");
        Assert.Equal("3", Txt("UpgradePoints"));
        Assert.Equal(2, Pref("upgrade_CANON"));
        Assert.True(On("Up_CANON3Bg"));
        Assert.False(On("UpgradeButton"));
        Run("click UpgradeRoom ResetPoint");
        Assert.Equal("6", Txt("UpgradePoints"));
        Assert.Equal(0, Pref("upgrade_CANON"));
        Assert.True(On("Up_CANON1Bg") && On("Up_CANON2Locked"));
    }

    [Fact]
    public void UpgradePointsCountLevelsOneToNineteenLessOwnedNodesAndNeverGoShort()
    {
        // Only stars_19 counts toward "03/90", since level 20 lies past 19. The two owned LASER
        // nodes use up those points, so the label shows 0, no badge appears and neither purchase
        // goes through.
        PlayerPrefs.SetInt("stars_19", 3);
        PlayerPrefs.SetInt("stars_20", 3);
        PlayerPrefs.SetInt("upgrade_LASER", 2);
        Run("scene MapSelect", "wait 0.1");
        Assert.Equal("03/90", Txt("UpgradeStars"));
        Assert.Equal("0", Txt("UpgradePoints"));
        Assert.False(On("MapPointsBadge"));
        Run("click Up_LASER3 OnClick", "click InfoUpgrade OnUpgrade", "click Up_CANON2 OnClick", "click InfoUpgrade OnUpgrade");
        Assert.Equal(2, Pref("upgrade_LASER"));
        Assert.Equal(0, Pref("upgrade_CANON"));
        Assert.False(On("UpgradeButton"));
    }

    [Fact]
    public void ShopShowsTheClickedItemAndBuysItOnlyWithEnoughGems()
    {
        // 25 gems buy one Nuke at 20. The second OnBuy fails with 5 gems left, so the stock is 1
        // and BOOM is logged once.
        PlayerPrefs.SetInt("gem", 25);
        Run("scene MapSelect", "click Map OnShopItemClick", "wait 1");
        Assert.True(On("ShopItem") && Txt("Ruby") == "25");
        Assert.Equal("5", Txt("ShopPrice")); // RESET, the default selection
        Run("click Shop_BOOM OnClick");
        Assert.Equal("Nuke", Txt("ShopName"));
        Assert.Equal("20", Txt("ShopPrice"));
        Run("click ShopItem OnBuy", "click ShopItem OnBuy");
        Assert.Equal(5, Pref("gem"));
        Assert.Equal("5", Txt("Ruby"));
        Assert.Equal(1, Pref("item_BOOM"));
        Assert.Equal("x1", Txt("Shop_BOOMCount"));
        Assert.True(Logged("BOOM"));
    }

    [Fact]
    public void WikiOpensAndClosesAndSettingsSwitchTheMode()
    {
        // With no mode saved, the settings switch starts on, and switching it saves mode 2.
        Run("scene MapSelect", "click Map OnWikiRoomClick", "wait 1");
        Assert.True(On("WikiRoom") && Logged("wiki room"));
        Run("click WikiRoom Deactive", "click Settings Active");
        Assert.False(On("WikiRoom"));
        Assert.True(On("Settings") && Plays("SettingsMode", "TurnOn"));
        Run("click Settings SwitchGameMode");
        Assert.True(Plays("SettingsMode", "TurnOff"));
        Assert.Equal(2, Pref("game_mode"));
        Run("click Settings Deactive");
        Assert.False(On("Settings"));
    }

    [Fact]
    public void FreshSaveStartsAtLevelOneWithTheFirstHeroInNormalMode()
    {
        // A save with nothing in it shows only level 1 with its first hint, and Captain Leo chosen
        // with Nova and Podi locked and Zack open. The hero is at level 1, the normal mode is on
        // and map_level is set to 1.
        Run("scene MapSelect", "click Map OnHeroRoomClick", "click Level1 OnClick");
        Assert.True(On("Level1") && On("FirstHint") && On("Hero_CAPTAIN_LEOTick") && On("Hero_NOVALock") && On("Hero_PODILock"));
        Assert.False(On("Level2") || On("Hero_ZACKLock"));
        Assert.Equal("1", Txt("HeroLevel"));
        Assert.True(Plays("LevelMode", "TurnOn"));
        Assert.Equal(1, Pref("map_level"));
    }
}
