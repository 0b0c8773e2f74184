/*
 * Each fact feeds Run command strings (scene, wait, tap, drag, click), then reads game state
 * through the manager singletons and through objects found by name. The battle facts load a map,
 * start waves with Indicator0's StartWave and follow enemies, coins, hearts and the hero over
 * simulated seconds, so each wait sets the timing the next check depends on. The UnitBody facts
 * skip the maps: Body builds a bare body, the facts call its damage and effect methods directly,
 * and health is checked against hand-worked numbers.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Ty = EnemyData.ENEMY_TYPE;

/// <summary>Jobs 9-13 (battle start, waves, enemies, water enemies, canon) and the damage and wave rules.</summary>
public class BattleTests : Play
{
    static GameManager GM => GameManager.instance;
    static WaveManager WM => WaveManager.Instance;
    static int Coin => CoinManager.instance.Coin;
    /// <summary>
    /// Where keeps the wave list's order, so indexing with [0] and the later Skip(before) both
    /// depend on that order.
    /// </summary>
    static EnemyBase[] Enemies(Ty t) => WM.listEnemies.Where(e => e.type == t).ToArray();

    /// <summary>A bare body with 1000 health; only its frozen mark is its own.</summary>
    static UnitBody Body(float armor)
    {
        UnitBody b = null;
        Host.Build(() =>
        {
            b = new GameObject("Dummy").AddComponent<UnitBody>();
            var bar = new GameObject("Bar").transform;
            bar.SetParent(b.transform);
            b.healthBar = new GameObject("Fill").transform;
            b.healthBar.SetParent(bar);
            // Poison, stun, bleed and flame all point at one shared object, so frozenEff is the
            // only mark that can be checked on its own, as the effects fact does.
            b.poisonEff = b.stunEff = b.bleedEff = b.flameEff = new GameObject("Marks");
            b.frozenEff = new GameObject("Frozen");
        });
        b.Init(b.gameObject, 0, 1, 1000, 1, armor);
        return b;
    }

    [Fact]
    public void BattleStartsAtNormalSpeedDeploysTheHeroAndSelectsTappedSlots()
    {
        // These are set before the map loads so the checks after it show the scene replacing them:
        // time scale 0 becomes 1, null music becomes "bg", and the saved upgrade of 3 becomes
        // canonLevel.
        Time.timeScale = 0;
        SoundManager.music = null;
        LevelInfo.selectedLevel = 2;
        // A star already stored for level 2 goes with the analytics check below, which expects
        // "replay" as the Map2 event's first parameter.
        PlayerPrefs.SetInt("stars_2", 1);
        PlayerPrefs.SetInt("upgrade_CANON", 3);
        Run("scene Map2", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, GM.canonLevel);
        Assert.Equal("bg", SoundManager.music);
        Assert.Equal("20", Txt("Heart"));
        Assert.Contains(FirebaseAnalytics.Events, e => e.name == "Map2" && "replay".Equals(e.parameters[0].Value));
        Run("wait 1.5");
        Assert.True(On("HeroInfo") && GM.mainHero.IsInit);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<HeroUnit>());
        Assert.True(Vector3.Distance(new Vector3(0.75f, 0.15f, 0), GM.mainHero.transform.position) < 1e-3f);

        Run("tap 118 120");
        Assert.True(On("Slot1Menu"));
        Run("tap 1018 120");
        Assert.True(On("Slot2Menu"));
        Assert.False(On("Slot1Menu"));
        Run("drag 300");
        Assert.Equal(-1.6f, Camera.main.transform.position.y, 3);
        Run("drag -500");
        Assert.Equal(1.6f, Camera.main.transform.position.y, 3);

        // On Map3 the hero arrives later: at 1.5 seconds the Ship shows without hero info, which
        // appears only two seconds after that, at the same start point.
        Run("scene Map3", "wait 1.5");
        Assert.True(On("Ship"));
        Assert.False(On("HeroInfo"));
        Run("wait 2");
        Assert.True(On("HeroInfo"));
        Assert.True(Vector3.Distance(new Vector3(0.75f, 0.15f, 0), GM.mainHero.transform.position) < 1e-3f);
    }

    [Fact]
    public void WavesCallEarlyOrByThemselvesShowNewEnemiesOnceAndEndInVictory()
    {
        Run("scene Map2", "wait 1");
        Assert.True(On("Indicator0"));
        Assert.False(On("Indicator1"));
        Run("click Indicator0 StartWave", "wait 0.1");
        Assert.Equal(615, Coin);
        Assert.Equal(18.9f, Find("SkillRocket").GetComponent<BarrackSkill>().timeLeft, 1);
        Assert.Equal("1/3", Txt("Wave"));
        Assert.False(On("Indicator0") || On("StartHint"));
        Assert.Equal(-0.9f, Enemies(Ty.WATER_SMALL)[0].transform.position.x, 3);
        Run("click NewEnemyButton(Clone) OnClick");
        Assert.Equal("Swimmer", Txt("NewEnemyName"));
        Assert.Null(Find("NewEnemyButton(Clone)"));

        Run("wait 14");
        Assert.True(On("Indicator0") && On("Indicator1"));
        int coins = Coin;
        Run("click Indicator0 StartWave");
        Assert.Equal(coins + 8, Coin); // 5.86 s early pays 8.79, truncated
        Assert.Equal("2/3", Txt("Wave"));
        Assert.Equal(0, Find("SkillReinforce").GetComponent<BarrackSkill>().timeLeft);
        Run("wait 26");
        Assert.False(On("Victory") || WM.listEnemies.Count == 0);
        Run("wait 34");
        Assert.True(On("Victory"));

        // On a fresh Map2 the first wave no longer shows the new-enemy button, because the Swimmer
        // was already shown earlier in this fact.
        Run("scene Map2", "click Indicator0 StartWave");
        Assert.Null(Find("NewEnemyButton(Clone)"));

        Run("scene Map2");
        Find("Indicator1").SetActive(false); // hidden before its first frame, so Start has not run
        // Active(5) must still play IndicatorOpen on an indicator that was hidden before its Start
        // ran.
        Get<MapIndicator>("Indicator1").Active(5);
        Assert.True(Plays("Indicator1", "IndicatorOpen"));
    }

    [Fact]
    public void NegativePathIndexPicksAPathOfItsGroupOfFour()
    {
        // At 21.6 seconds two tiny enemies exist, and each must stand on one of four x positions
        // 0.6 apart, from -0.9 to 0.9.
        Run("scene Map2", "click Indicator0 StartWave", "wait 21.6");
        EnemyBase[] tinies = Enemies(Ty.WATER_TINY);
        Assert.Equal(2, tinies.Length);
        Assert.All(tinies, e => Assert.Contains(Math.Round(e.transform.position.x, 2), new[] { -0.9, -0.3, 0.3, 0.9 }));
        Run("wait 20");
        // Twenty seconds later, each small enemy past x = 4 must be on one of four y positions 0.2
        // apart, from 2.2 down to 1.6, rounded to two places.
        EnemyBase[] smalls = Enemies(Ty.WATER_SMALL).Where(e => e.transform.position.x > 4).ToArray();
        Assert.Equal(2, smalls.Length);
        Assert.All(smalls, e => Assert.Contains(Math.Round(e.transform.position.y, 2), new[] { 2.2, 2.0, 1.8, 1.6 }));
    }

    [Fact]
    public void EnemiesWalkTakeHeartsAtTheExitAndPayTheHeroWhoKillsThem()
    {
        Run("scene Map2");
        GM.heart = 1;
        Run("wait 1.5");
        // Towers and hero are switched off so that only the direct hit below can kill anything.
        foreach (string n in new[] { "Canon", "Hammer", "Barrack", "Lightning" }) Find(n).SetActive(false);
        HeroUnit hero = GM.mainHero;
        hero.gameObject.SetActive(false);
        Run("click Indicator0 StartWave", "wait 1.6");
        EnemyBase[] e = Enemies(Ty.WATER_SMALL);
        Assert.InRange(e[0].transform.position.y, 3.9f, 4.1f);
        // A kill credited to the hero's body brings coin to 625, gives one kill and 5 experience
        // to the hero even though its object is inactive, and takes the enemy off the wave list.
        e[1].TakeDamage(1000, SoundText.TEXT.MAX, 0, hero.body);
        Assert.Equal(625, Coin);
        Assert.Equal((1, 5), (hero.Kill, hero.Exp));
        Assert.DoesNotContain(e[1], WM.listEnemies);
        Assert.False(On("GameOver"));
        Run("wait 20");
        Assert.Equal("0", Txt("Heart"));
        Assert.True(On("GameOver"));
    }

    [Fact]
    public void WaterEnemiesSwimTheSnailHealsTheSpawnGrowsAndBurstsAndTheTideFollowsTheClock()
    {
        Run("scene Map10", "click Indicator0 StartWave", "wait 3");
        Assert.True(Plays("WaterWave", "water_in"));
        WaterSmall small = (WaterSmall)Enemies(Ty.WATER_SMALL)[0];
        Assert.Equal(EnemyBase.STATE.SWIM, small.State);
        Run("wait 4");
        Assert.Equal(EnemyBase.STATE.MOVE, small.State);

        Run("wait 16");
        Assert.True(Plays("WaterWave", "water_out"));
        var snail = (WaterSnail)Enemies(Ty.WATER_SNAIL)[0];
        snail.TakeDamage(150);
        Run("wait 0.1");
        Assert.Equal(EnemyBase.STATE.ENLARGE, snail.State);
        Assert.True(snail.effHeal.isPlaying);
        snail.TakeDamage(50);
        Assert.Equal(145, snail.unitBody.Health);
        Run("wait 3");
        Assert.NotEqual(EnemyBase.STATE.ENLARGE, snail.State);

        Run("wait 17.6");
        var spawn = (WaterSpawn)Enemies(Ty.WATER_SPAWN)[0];
        float x = spawn.transform.position.x;
        Run("wait 1");
        Assert.Equal(-0.9f, spawn.transform.position.x - x, 2);
        Assert.Equal(0.3f, spawn.spr.transform.localScale.x, 2);
        int before = Enemies(Ty.WATER_TINY).Length;
        spawn.TakeDamage(10000);
        // The burst must add exactly one tiny after those already listed, which
        // Skip(before).Single enforces.
        EnemyBase tiny = Enemies(Ty.WATER_TINY).Skip(before).Single();
        Vector3 at = tiny.transform.position;
        Run("wait 0.5");
        Vector3 d = tiny.transform.position - at;
        Assert.True(d.x < -0.2f && Math.Abs(d.y) < -d.x);

        // Hit hard before any ENLARGE, the snail goes straight to DEATH.
        Run("scene Map10", "click Indicator0 StartWave", "wait 23");
        snail = (WaterSnail)Enemies(Ty.WATER_SNAIL)[0];
        snail.TakeDamage(10000);
        Run("wait 0.1");
        Assert.Equal(EnemyBase.STATE.DEATH, snail.State);
    }

    [Fact]
    public void CanonHoldsFireWhileItsEnemySwimsThenItsShellHurtsWhereItLands()
    {
        Run("scene Map2", "wait 1.5");
        GM.mainHero.gameObject.SetActive(false);
        Run("click Indicator0 StartWave", "wait 5");
        EnemyBase first = Enemies(Ty.WATER_SMALL)[0];
        Assert.Contains(first, Find("CanonRange").GetComponent<TowerRange>().listEnemy);
        // At 5 seconds the enemy is in the canon's range yet still at 80 health; three seconds
        // later it is at 62, so the shell cost it 18.
        Assert.Equal(80, first.unitBody.Health);
        Run("wait 3");
        Assert.Equal(62, first.unitBody.Health);
    }

    [Theory]
    [InlineData(99, 0.5f, 0f, 0f, null, 49)]
    [InlineData(100, 0.5f, 0f, 0f, Constant.EFFECTS.DOUBLE_HIT, 100)]
    [InlineData(100, 0.75f, 0.5f, 0f, null, 0)]
    [InlineData(100, 0.75f, 0.5f, 0f, Constant.EFFECTS.POISON, 50)]
    [InlineData(100, 0.5f, 0.25f, 0.5f, Constant.EFFECTS.POISON, 81)]
    [InlineData(100, 0.5f, 0f, 0.5f, Constant.EFFECTS.ARMOR_DESTROY, 100)]
    public void DamageIsDoubledThenCutByCappedArmorHalvedByPoisonIgnoredOrBroken(int damage, float armor, float buff, float ignore, Constant.EFFECTS? effect, int lost)
    {
        // Worked rows, with loss = damage × (1 − armor), truncated: 99 at 0.5 loses 49 (49.5);
        // DOUBLE_HIT turns 100 into 200, so 100 is lost; 0.75 plus a 0.5 buff passes 1 and nothing
        // is lost; adding POISON halves the capped 1 to 0.5, so 50 is lost; 0.5 + 0.25 = 0.75,
        // halved by poison to 0.375 and halved again by 0.5 ignore to 0.1875, so 81 is lost;
        // ARMOR_DESTROY leaves no armor, so all 100 is lost.
        UnitBody b = Body(armor);
        if (buff > 0) b.InitBuff(10, buff);
        if (effect.HasValue) b.listEffect.Add(effect.Value);
        b.TakeDamage(damage, ignore);
        Assert.Equal(1000 - lost, b.Health);
    }

    [Fact]
    public void EvasionComesBeforeShieldExchangeHealsAndReflectionDoesNotBounce()
    {
        UnitBody a = Body(0), b = Body(0.5f), c = Body(0);
        // With evasion 1 the first hit misses, giving exactly one MISS text and leaving the shield
        // unused; the second hit, at evasion 0, is taken by the shield, so health stays 1000.
        a.evasion = 1;
        a.InitShield();
        a.TakeDamage(100);
        a.evasion = 0;
        a.TakeDamage(100);
        Assert.Equal(1000, a.Health);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SoundText>(), t => t.anim.GetCurrentAnimatorStateInfo(0).IsName("MISS"));

        // 200 against 0.5 armor costs 100 (900); with damageExchance 1, the next 100, which would
        // cost 50, heals 50 instead (950).
        b.TakeDamage(200);
        b.damageExchance = 1;
        b.TakeDamage(100);
        Assert.Equal(950, b.Health);

        b.damageExchance = 0;
        // From c, 100 is doubled to 200 and then halved by armor, so b loses 100 (850); c loses
        // 100 and b loses nothing more, so the reflected hit is not reflected back.
        b.ReflectDamage = c.ReflectDamage = 0.5f;
        b.InitDoubleDamageTake();
        b.TakeDamage(100, 0, c);
        Assert.Equal(850, b.Health);
        Assert.Equal(900, c.Health);
    }

    [Fact]
    public void APooledBodyComesBackWithoutItsLastLifesBuffShieldOrArmorBreak()
    {
        UnitBody a = Body(0), b = Body(0);
        a.InitBuff(10, 0.5f);
        a.InitShield();
        a.InitArmorDestroy();
        Run("wait 0.1");
        // Re-Init on the same object must drop the buff and the shield: with armor 0, the 100 hit
        // costs the full 100.
        a.Init(a.gameObject, 0, 1, 1000, 1, 0);
        a.TakeDamage(100);
        Assert.Equal(900, a.Health);
        b.InitShield(); // takes the shield that a's Init put back in the pool
        a.Init(a.gameObject, 0, 1, 1000, 1, 0);
        Assert.True(b.shiekdEff.activeSelf);
        a.InitArmorDestroy();
        Run("wait 0.1");
        Assert.True(a.armorBreakEff.activeSelf);
    }

    [Fact]
    public void EffectsLastTheirTimesAndRegenerationWaitsElevenSeconds()
    {
        UnitBody a = Body(0), b = Body(0.5f);
        // The shorter second freeze does not cut the first one short: a is still frozen at 0.9
        // seconds and free at 1.2.
        a.InitFreeze(1);
        a.InitFreeze(0.5f);
        a.InitDoubleDamageTake();
        a.InitPoison(10, 2.5f);
        b.InitShield();
        Run("wait 0.3");
        Assert.DoesNotContain(Constant.EFFECTS.DOUBLE_HIT, a.listEffect);
        Run("wait 0.6");
        Assert.True(a.IsFreeze() && a.frozenEff.activeSelf);
        Run("wait 0.3");
        Assert.False(a.IsFreeze() || a.frozenEff.activeSelf);
        Assert.Equal(990, a.Health);
        b.InitArmorDestroy();
        Run("wait 1.8");
        b.InitShield();
        Run("wait 0.5");
        Assert.Equal(980, a.Health);
        Assert.False(a.IsPoison());

        // Timeline for b's armor break, begun at 1.2 seconds: at 4.7 the shield takes the hit; at
        // 5.2 the full 100 lands, so armor is still broken; at 6.5 only 50 lands, so the 0.5 armor
        // is back.
        Run("wait 1.2");
        b.TakeDamage(100);
        Assert.Equal(1000, b.Health);
        Run("wait 0.5");
        b.TakeDamage(100);
        Assert.Equal(900, b.Health);
        Run("wait 1.3");
        b.TakeDamage(100);
        Assert.Equal(850, b.Health);

        // The poison last cost a health by 3.5 seconds; a is still at 980 at 12.5 seconds and back
        // to 1000 at 13.5.
        Run("wait 6");
        Assert.Equal(980, a.Health);
        Run("wait 1");
        Assert.Equal(1000, a.Health);
    }
}
