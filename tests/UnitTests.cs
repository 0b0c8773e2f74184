/*
 * Plays the battle units on Maps 1 and 3 and checks their numbers: hammer damage and freezing,
 * soldiers dying and coming back, the lightning hop, the hero's levels, revive and walking, each
 * hero's skills and the items. Saved hero level, experience, chosen hero and item stock are seeded
 * first. Live components, found by name with Get and Find or by type with All, are then read for
 * health, state and position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 14-21: towers, soldiers, lightning, heroes and items, played on the example's battle maps.</summary>
public class UnitTests : Play
{
    /// <summary>
    /// Returns the active components of type T in the loaded scene, so the result depends on what
    /// has spawned by then.
    /// </summary>
    static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();


    [Fact]
    public void Hammer_HitsWhatIsInRangeAndItsIceChargeFreezes()
    {
        PlayerPrefs.SetInt("hero_level_CAPTAIN_LEO", 10); // the seeded play this test follows
        // Four skill-1 upgrades and one skill-2 upgrade are bought before the two waves are
        // called.
        Run("scene Map1", "click Tutorial OnClose", "click Hammer UpgradeSkill 1", "click Hammer UpgradeSkill 1",
            "click Hammer UpgradeSkill 1", "click Hammer UpgradeSkill 1", "click Hammer UpgradeSkill 2",
            "click Indicator0 StartWave", "wait 4", "click Indicator0 StartWave", "wait 1");
        Get<Collider2D>("HammerFire").radius = 2; // the fire covers the hammer's reach
        var snail = Get<EnemyBase>("WATER_SNAIL").unitBody;
        // 35 less 30% is 24.5, and the asserted 176 shows the half point is dropped.
        Until(() => snail.Health < 200);
        Assert.Equal(200 - 24, snail.Health); // 35 less its 30% armor
        Until(() => On("HammerFire"), 30);
        // One more frame lets HammerFire register the enemies inside it before its list is read.
        Host.Frame();
        Assert.NotEmpty(Get<HammerFire>("HammerFire").listEnemy);
        Until(snail.IsFreeze, 20);
        Host.Frame();
        Assert.True(snail.frozenEff.activeSelf);
    }

    [Fact]
    public void Barracks_SoldiersBlockAndFightDieAndComeBack()
    {
        // Two health-skill upgrades give the soldier the 250 health checked after it comes back.
        Run("scene Map1", "click Barrack UpgradeSkill 2", "click Barrack UpgradeSkill 2", "click Indicator0 StartWave");
        var soldier = Get<BarrackUnit>("Soldier1");
        Until(() => soldier.State == BarrackUnit.STATE.ATTACK);
        // Single needs exactly one enemy aiming at the soldier, so none or several fail here.
        EnemyBase foe = All<EnemyBase>().Single(e => e.target == soldier.Body);
        int health = foe.unitBody.Health;
        Until(() => soldier.Body.Health < 250 && foe.unitBody.Health < health);
        Assert.Equal(EnemyBase.STATE.ATTACK, foe.State);

        // The 1000-damage hit kills the soldier and its foe drops the target. The soldier is still
        // dead at 9.9 seconds and back by 10.1.
        soldier.Body.TakeDamage(1000);
        Run("wait 0.1");
        Assert.Equal(BarrackUnit.STATE.DEATH, soldier.State);
        Assert.Null(foe.target);
        Run("wait 9.8");
        Assert.Equal(BarrackUnit.STATE.DEATH, soldier.State);
        Assert.Equal(0, soldier.Body.Health);
        Run("wait 0.2");
        Assert.NotEqual(BarrackUnit.STATE.DEATH, soldier.State);
        Assert.Equal(250, soldier.Body.Health); // the health skill
    }

    [Fact]
    public void Lightning_BoltHurtsHopsOnAt70PercentAndTheBeamFollows()
    {
        Run("scene Map1", "click Indicator0 StartWave");
        Until(() => Find("LightningBullet") != null, 150);
        // Health is read when the first bolt appears and half a second later. The struck enemy
        // should lose 25 and the next one 17, which is 70% of 25 (17.5) with the fraction dropped.
        Dictionary<EnemyBase, int> before = All<EnemyBase>().ToDictionary(e => e, e => e.unitBody.Health);
        Run("wait 0.5");
        // The map is keyed by health lost, so two enemies losing the same amount would make
        // ToDictionary throw.
        var lost = before.Where(p => p.Key.unitBody.Health < p.Value).ToDictionary(p => p.Value - p.Key.unitBody.Health, p => p.Key);
        Assert.Equal(new[] { 17, 25 }, lost.Keys.OrderBy(k => k));
        // The beam's first child must sit on the center point of the enemy that lost 25.
        Assert.True(lost[25].centerPoint.position == Find("LightningBulletNormal").transform.GetChild(0).position);
    }

    [Fact]
    public void Hero_FightsLevelsUpSavedDiesRevivesAndWalksWhereTapped()
    {
        // Level 9 with 895 exp leaves Leo one kill short of level 10, which must be saved and
        // shown on that kill.
        PlayerPrefs.SetInt("hero_level_CAPTAIN_LEO", 9);
        PlayerPrefs.SetInt("hero_exp_CAPTAIN_LEO", 895);
        Run("scene Map3", "wait 4");
        HeroUnit hero = GameManager.instance.mainHero;
        Assert.Equal("9", Get<Text>("HeroInfoLevel").text); // the saved level, as Leo's Init keeps it
        Run("click Indicator0 StartWave");
        Until(() => hero.Kill > 0);
        Assert.Equal(10, PlayerPrefs.GetInt("hero_level_CAPTAIN_LEO"));
        Assert.Equal("10", Get<Text>("HeroInfoLevel").text);

        // After the instant kill the revive bar is about half full at 7.5 seconds. Leo is still
        // dead at 14.8 seconds and back at full health by 15.1.
        hero.body.InstantKill();
        Run("wait 7.5");
        Assert.Equal(HeroUnit.STATE.DEATH, hero.State);
        Assert.InRange(Find("HeroInfoBlack").transform.localScale.y, 0.45f, 0.55f);
        Run("wait 7.3");
        Assert.Equal(HeroUnit.STATE.DEATH, hero.State);
        Run("wait 0.3");
        Assert.NotEqual(HeroUnit.STATE.DEATH, hero.State);
        Assert.Equal(1f, Get<Image>("HeroInfoHealth").fillAmount);

        // Two clicks select and then deselect the hero, so the tap moves nothing. A third click
        // selects again, and the tap walks the hero to (1, -1, 0) and clears the selection.
        Run("click HeroInfo OnClick", "click HeroInfo OnClick", "tap 668 220");
        Assert.False(On("HeroInfoSelected"));
        Run("click HeroInfo OnClick");
        Assert.True(On("HeroInfoSelected"));
        Run("tap 668 220", "wait 2");
        Assert.True(hero.model.position == new Vector3(1, -1, 0));
        Assert.False(On("HeroInfoSelected"));
        Run("click HeroInfo OnClick", "tap 118 120", "wait 2");
        Assert.True(hero.model.position == new Vector3(1, -1, 0)); // the slot's tap is not a walk

        PlayerPrefs.SetInt("selected_hero", 3);
        Run("scene Map3", "wait 4", "click Indicator0 StartWave");
        Until(() => GameManager.instance.mainHero.Kill > 0); // PODI's plain shot
    }

    [Fact]
    public void CaptainLeo_ReadySkillsFireAsItsCodeOrdersThem()
    {
        var order = new List<string>();
        string[] shots = { "ShockWave", "LeoBoom", "LeoBulletSkill3", "LeoExplosion", "LeoBullet" };
        Run("scene Map3", "wait 25", "click Indicator0 StartWave");
        // Each poll adds only shots not yet seen, so order keeps first appearances. The 25-second
        // wait lets every skill charge first.
        Until(() => { order.AddRange(shots.Where(s => !order.Contains(s) && Find(s) != null)); return order.Count == 5; }, 60);
        Assert.Equal(shots, order);
    }

    [Fact]
    public void Zack_HealthSkillSlowZoneBuffAndDoubleDamageWhenLow()
    {
        PlayerPrefs.SetInt("selected_hero", 1);
        Run("scene Map3", "wait 25", "click Indicator0 StartWave");
        var zack = (Zack)GameManager.instance.mainHero;
        // The health skill gives 450. Damage is 15 and doubles to 30 at 135 health, which is 30%
        // of 450.
        Assert.Equal(450, zack.body.healthMax);
        Until(() => Get<Collider2D>("SlowZone").enabled, 20);
        Until(() => zack.body.buffValue == 0.1f, 5);
        Assert.Equal(15, zack.GetDamage());
        Until(() => zack.Kill > 0, 60);
        EnemyBase foe = WaveManager.Instance.listEnemies[0];
        int health = foe.unitBody.Health;
        // The hit comes from the first listed enemy, so the reflect skill has a source to strike
        // back at.
        zack.body.TakeDamage(foe.enemyData.GetDamage(), 0, foe.unitBody);
        Assert.True(foe.unitBody.Health < health); // the reflect skill
        zack.body.Health = 135;
        Assert.Equal(30, zack.GetDamage());
    }

    [Fact]
    public void Nova_SummonsTheRobotWhichFightsDiesAndComesAgain()
    {
        PlayerPrefs.SetInt("selected_hero", 2);
        Run("scene Map3", "wait 10");
        // Nova is killed at 10 seconds. She has no robot at 24.5 seconds while dead, and it is
        // there by 39.
        GameManager.instance.mainHero.body.InstantKill();
        Run("wait 14.5");
        Assert.Null(Find("MegaTone")); // no summon while she lies dead
        Run("wait 14.5");
        MegaTone robot = Get<MegaTone>("MegaTone");
        Run("click Indicator0 StartWave");
        Until(() => All<EnemyBase>().Any(e => e.target == robot.body));
        // The robot is gone 2.1 seconds after its death. After 20 more seconds the same object
        // returns with 300 health.
        robot.body.TakeDamage(1000);
        Run("wait 2.1");
        Assert.Null(Find("MegaTone"));
        Run("wait 20");
        Assert.Same(robot, Get<MegaTone>("MegaTone"));
        Assert.Equal(300, robot.body.Health);
    }

    [Fact]
    public void Items_ChosenItemActsWhereTheMapIsTouchedAndStockFallsByOne()
    {
        // EXP is listed twice, so it is used twice from its stock of 2. HEALTH and SHIELD are used
        // once each, leaving 1 of each.
        string[] items = { "EXP", "EXP", "HEALTH", "SHIELD" };
        foreach (string it in items) PlayerPrefs.SetInt("item_" + it, 2);
        Run("scene Map3", "wait 4");
        foreach (string it in items) Run("click ItemButton OnClick", "click Item_" + it + " OnClick", "touchup 568 270");
        Assert.Equal("25", Get<Text>("Heart").text);
        UnitBody hero = GameManager.instance.mainHero.body;
        // After the four uses, a 100-damage hit leaves the hero at full health.
        hero.TakeDamage(100);
        Assert.Equal(hero.healthMax, hero.Health);
        Run("click ItemButton OnClick");
        Assert.Equal("1", Get<Text>("Item_HEALTHCount").text);
        Assert.Equal(1, PlayerPrefs.GetInt("item_SHIELD"));
    }
}
