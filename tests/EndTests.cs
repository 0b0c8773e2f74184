/*
 * Plays whole battles from the map and checks what happens at their end: the speed buttons, the
 * victory and game-over screens, the stars and progress they save, the scripted events of some
 * maps, the data tables and the item stock. Each test first seeds PlayerPrefs, because the screens
 * read the saved state when a scene loads. It then drives scenes and buttons through the shared
 * Run, On, Txt and Until helpers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hero = HeroData.HERO_TYPE;

/// <summary>Jobs 22-27 and the rules of stars, victory and item stock.</summary>
public class EndTests : Play
{
    /// <summary>The player's way into a battle: the level's button on the map, then Battle.</summary>
    static void Open(int level) => Run("scene MapSelect", "click Level" + level + " OnClick", "click LevelInfo OnClick", "wait 4");

    [Fact]
    public void Speed_TwoTimesOnlyOnAWonLevelBackToOnePauseAndResume()
    {
        // Level 2 has no saved stars, so SpeedUp only shows its notice and time stays at 1. Once
        // stars_1 is set, level 1 counts as won and the same button doubles time.
        Open(2);
        Run("click GameManager SpeedUp");
        Assert.True(On("NotiSpeedup"));
        Assert.Equal(1f, Time.timeScale);

        PlayerPrefs.SetInt("stars_1", 3);
        Open(1);
        Run("click GameManager SpeedUp");
        Assert.Equal(2f, Time.timeScale);
        Assert.True(On("SpeedDown") && !On("SpeedUp"));
        // Pausing by key P or by OnPause sets time to 0. Resuming brings back 2 rather than 1, so
        // the pause must keep the chosen speed.
        Run("key P");
        Assert.Equal(0f, Time.timeScale);
        Run("key P");
        Assert.Equal(2f, Time.timeScale);
        Run("click GameManager OnPause true");
        Assert.Equal(0f, Time.timeScale);
        Run("click GameManager OnPause false");
        Assert.Equal(2f, Time.timeScale);
        Run("click GameManager SpeedDown");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(On("SpeedUp") && !On("SpeedDown"));
    }

    [Fact]
    public void Victory_Map6SavesStarsModeProgressUnlocksNovaAndCountsUp()
    {
        // current_level 6 makes map 6 the newest one reached, so winning it should move progress
        // on to 7.
        PlayerPrefs.SetInt("current_level", 6);
        Open(6);
        // Only the first wave is called by hand. Until waits for the victory buttons, and the "20"
        // heart label shows no heart was lost on the way.
        Run("click Indicator0 StartWave");
        Until(() => On("VictoryButtons"));
        Assert.Equal("20", Txt("Heart"));
        Assert.True(On("VictoryStar1") && On("VictoryStar2") && On("VictoryStar3"));
        Assert.Equal(3, PlayerPrefs.GetInt("stars_6"));
        // With no game_mode saved, done_mode_6 is expected to be 1, while the Map11 replay below
        // saves game_mode 2 and expects 2.
        Assert.Equal(1, PlayerPrefs.GetInt("done_mode_6"));
        Assert.Equal(7, PlayerPrefs.GetInt("current_level"));
        Assert.True(Constant.IsUnlockHero(Hero.NOVA));
        Assert.False(Constant.IsUnlockHero(Hero.PODI));
        Assert.Equal(CoinManager.instance.GemGame.ToString(), Txt("VictoryGems"));
        // No ad is ready by default, so the double-gem offer stays hidden.
        Assert.False(On("X2Gem"));
        Run("click Victory OnContinue");
        Assert.Equal("MapSelect", Application.loadedLevelName);

        Run("scene Map1", "click GameManager OnVictory"); // the tutorial is open: no hero yet
        Until(() => On("VictoryButtons"), 10);
    }

    [Fact]
    public void GameOver_HintFitsTheStateAndItsButtonOpensThatRoomOnTheMap()
    {
        PlayerPrefs.SetInt("stars_1", 3);
        PlayerPrefs.SetInt("stars_2", 3);
        Open(3);
        // Taking all 20 hearts at once ends the game, and the game-over screen freezes time at 0.
        Run("wait 2", "click GameManager DecreaseHeart 20", "wait 0.1");
        Assert.True(On("GameOver"));
        Assert.Equal(0f, Time.timeScale);
        // With six stars saved on levels 1 and 2, the hint points to tower upgrades. Its button
        // leads back to MapSelect with UpgradeRoom open.
        Assert.StartsWith("*You may need to upgrade towers", Txt("GameOverGuide"));
        Assert.Equal("Upgrade towers", Txt("GameOverButton"));
        Run("click GameOver OnMoreHeroes", "wait 5");
        Assert.Equal("MapSelect", Application.loadedLevelName);
        Assert.True(On("UpgradeRoom"));

        Run("scene Map1", "click GameManager DecreaseHeart 20"); // the tutorial is open: no hero yet
        Assert.Equal("Upgrade towers", Txt("GameOverButton"));

        PlayerPrefs.SetInt("game_mode", 2); // enemies with twice the health break through Map11's last wave
        Run("scene Map11", "click Indicator0 StartWave");
        // The 200-second limit leaves room for every wave of Map11.
        Until(() => On("GameOver"), 200);
    }

    [Fact]
    public void MapScripts_TutorialPagesShipVolleysAndBossCaveGateAndAttacks()
    {
        // The tutorial pages follow one another. Closing the tutorial hides it, and after 3.5
        // seconds the hero panel shows.
        Run("scene Map1", "wait 0.1");
        Assert.True(On("Tut1"));
        Run("click Tutorial OnNext");
        Assert.True(On("Tut2") && !On("Tut1"));
        Run("click Tutorial OnNext", "click Tutorial OnNext");
        Assert.True(On("Tut3") && !On("Tut2"));
        Run("click Tutorial OnClose", "wait 3.5");
        Assert.False(On("Tutorial"));
        Assert.True(On("HeroInfo"));

        // On Map7 the ship's volleys hurt the first soldier, then the boss head appears with the
        // gate light on, and at last the ship leaves.
        Run("scene Map7", "click Indicator0 StartWave");
        var soldier = Get<BarrackUnit>("Soldier1").Body;
        Until(() => soldier.Health < 200, 5);
        Until(() => On("BossHead"), 30);
        Assert.True(On("GateLight"));
        Until(() => !On("BattleShip"), 20);

        // One BOOM in stock lets the item be used on Map9 before any wave. The cave monster must
        // be present afterwards, and monster bullets may come only after the wave clock passes 20.
        PlayerPrefs.SetInt("item_BOOM", 1);
        Run("scene Map9", "click ItemButton OnClick", "click Item_BOOM OnClick", "touchup 348 570", "wait 1");
        Assert.True(On("CaveMonster"));
        Run("click Indicator0 StartWave");
        Until(() => Find("MonsterBullet") != null, 15);
        Assert.True(WaveManager.Instance.TimeCount > 20);
        soldier = Get<BarrackUnit>("Soldier1").Body;
        Until(() => soldier.Health < 200, 5);
    }

    [Fact]
    public void GameData_TheMapsFindEveryTableRowInTheShippedFiles()
    {
        Run("scene Map2");
        // Every tower on Map2 must have found its own row: matching type and level, and damage
        // above 0.
        foreach (TowerBase t in UnityEngine.Object.FindObjectsOfType<TowerBase>())
            Assert.True(t.data.type == t.type && t.data.level == t.level && t.data.damage > 0);
        GameData d = GameData.GetInstance();
        // Every enemy and hero enum name must be a key in its table, or the lookup throws and the
        // test fails. Each hero must have exactly five skills.
        foreach (EnemyData.ENEMY_TYPE e in Enum.GetValues(typeof(EnemyData.ENEMY_TYPE)))
            Assert.True(d.enemyDic[e.ToString()].health > 0);
        foreach (Hero h in Enum.GetValues(typeof(Hero)))
            Assert.Equal(5, d.heroDic[h.ToString()].heroSkills.Length);
    }

    [Fact]
    public void SmallParts_BuildMarkerSortingLayerRotationAndUnlockPopup()
    {
        Run("scene Map11", "wait 0.1");
        Assert.False(On("BuildMarker1")); // 200 coins before any wave call
        Run("click Indicator0 StartWave");
        Until(() => On("BuildMarker1") && Get<SpriteRenderer>("BuildMarker1").enabled, 60);
        Run("scene Map6", "wait 2");
        Assert.Equal("Bullets", Get<SpriteRenderer>("Decor").sortingLayerName);
        Assert.True(Find("WindmillFlag").transform.eulerAngles == Vector3.zero);

        // Winning Map6 shows the Lightning Tower unlock popup about two seconds later. Its text is
        // split over two lines, and the second line starts with a space.
        Run("click GameManager OnVictory", "wait 2.1");
        Assert.Equal("Unlocked: Lightning Tower", Txt("UnlockTitle"));
        Assert.Equal("Its bolt jumps from enemy to enemy.", Txt("UnlockDes1"));
        Assert.Equal(" Each jump deals less damage.", Txt("UnlockDes2"));
    }

    [Theory]
    [InlineData(2, 3)]
    [InlineData(9, 2)]
    [InlineData(10, 1)]
    public void GetStars_ThreeForUpToTwoLostTwoUnderHalfElseOne(int lost, int stars)
    {
        // The three rows sit on the edges of the rule named by the test: 2 lost still gives three
        // stars, 9 lost gives two, and 10 lost gives one.
        Run("scene Map2", "wait 0.1", "click GameManager DecreaseHeart " + lost);
        Assert.Equal(stars, GameManager.instance.GetStars());
    }

    [Fact]
    public void Victory_AWorseReplayKeepsTheBestStarsSavesModeKeepsProgressAndMap11UnlocksPodi()
    {
        // The save already shows map 11 won with three stars and progress at 12, so a weaker
        // replay must lower neither.
        PlayerPrefs.SetInt("current_level", 12);
        PlayerPrefs.SetInt("stars_11", 3);
        PlayerPrefs.SetInt("game_mode", 2);
        Open(11);
        Run("wait 2");
        // OnKill(7) counts one kill worth 7 exp, which the victory screen shows as "Kill: 1" and
        // "Exp: 7".
        GameManager.instance.mainHero.OnKill(7);
        // Losing 5 hearts earns two stars, below the saved three, so stars_11 keeps 3.
        // done_mode_11 still takes the current mode, 2.
        Run("click GameManager DecreaseHeart 5", "click GameManager OnVictory");
        Until(() => On("VictoryButtons"), 5);
        Assert.True(On("VictoryStar2") && !On("VictoryStar3"));
        Assert.Equal(("Kill: 1", "Exp: 7"), (Txt("VictoryKill"), Txt("VictoryExp")));
        Assert.Equal(3, PlayerPrefs.GetInt("stars_11"));
        Assert.Equal(2, PlayerPrefs.GetInt("done_mode_11"));
        Assert.Equal(12, PlayerPrefs.GetInt("current_level"));
        Assert.True(Constant.IsUnlockHero(Hero.PODI));
        Assert.False(Constant.IsUnlockHero(Hero.NOVA));
        Run("click Victory OnRestart");
        Assert.Equal("Map11", Application.loadedLevelName);
        Assert.False(On("Victory"));
    }

    [Fact]
    public void Victory_DoubleGemsOnlyWhenAnAdIsReady()
    {
        // ready is static, so the finally block resets it. Left true, it would show the double-gem
        // offer in other tests, such as the Map6 victory that expects it hidden.
        AdManager.ready = true;
        try
        {
            Open(2);
            Run("wait 2");
            // After the ad, both the saved total and the label read 60, twice the 30 gems added in
            // battle.
            CoinManager.instance.AddGem(30);
            Run("click GameManager OnVictory", "wait 5");
            Assert.NotEqual("0", Txt("VictoryGems")); // the count-up runs
            Assert.True(On("X2Gem"));
            Run("click Victory X2Gem");
            Until(() => On("VictoryButtons"), 5);
            Assert.False(On("X2Gem"));
            Assert.Equal(60, PlayerPrefs.GetInt("gem"));
            Assert.Equal("60", Txt("VictoryGems"));
        }
        finally
        {
            AdManager.ready = false;
        }
    }

    [Fact]
    public void Items_NoneLeftSpendsNothing()
    {
        // Only one OIL is in stock, so just the first of the two tries uses it. The stock then
        // reads 0 and the empty slot is drawn black.
        PlayerPrefs.SetInt("item_OIL", 1);
        Run("scene Map2", "wait 0.1");
        for (int i = 0; i < 2; i++)
            Run("click ItemButton OnClick", "click Item_OIL OnClick", "touchup 568 320");
        Assert.Equal(1100, CoinManager.instance.Coin);
        Assert.Equal(0, PlayerPrefs.GetInt("item_OIL"));
        Assert.False(On("ItemSelected"));
        Run("click ItemButton OnClick");
        Assert.Equal("0", Txt("Item_OILCount"));
        Assert.Equal(Color.black, Get<Image>("Item_OIL").color);
    }
}
