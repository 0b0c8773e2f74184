/*
 * A hammer tower that, on each attack, damages every enemy in range and may also freeze or stun
 * them. Two charges are kept for later attacks: ice, gained by a chance roll from skill 1 on each
 * attack, and fire, which becomes ready once an 8 s countdown in DoUpdate runs out while skill 2
 * is learned. DoUpdate fades the charge sprites and raises the hammer in step with the attack
 * cooldown.
 */
using UnityEngine;

public class HammerTower : TowerBase
{
    EnemyBase target;

    public Transform hammer;
    public ParticleSystem eff;

    public SpriteRenderer[] fires;
    public SpriteRenderer[] ices;
    public GameObject fireEff;
    bool isFire;
    bool isIce;
    /// <summary>
    /// Seconds until the fire charge is ready. It counts down only while Skill2 &gt; 0, and it is
    /// reset to 8 when the fire is released.
    /// </summary>
    float timeFire = 8;
    public override void Attack()
    {
        base.Attack();
        eff.Play();
        bool isStun = false;
        // Only when the canon upgrade level is at least 5, the whole attack gets one 30% roll to
        // stun.
        if(GameManager.instance.canonLevel >= 5 && Constant.HasChance(0.3f))
        {
            isStun = true;
        }
        // Going from the end keeps the indices valid if an enemy leaves the list during
        // TakeDamage.
        for (int i = AttackRange.listEnemy.Count - 1; i >= 0; i--)
        {
            AttackRange.listEnemy[i].TakeDamage(GetDamage(), SoundText.TEXT.MAX);
            // Ice takes precedence over stun, so a frozen enemy is not stunned by the same hit.
            if (isIce)
            {
                AttackRange.listEnemy[i].InitFreeze(3);
            }else if (isStun)
            {
                AttackRange.listEnemy[i].InitStun(0.5f);
            }
        }
        // Only one charge is used per attack, ice before fire, so a fire charge that is ready
        // waits for a later attack.
        if (isIce)
        {
            isIce = false;
            Color color = new Color(1, 1, 1, 0);
            for (int i = 0; i < ices.Length; i++)
            {
                ices[i].color = color;
            }
        }else if(isFire)
        {
            isFire = false;
            Color color = new Color(1, 1, 1, 0);
            for (int i = 0; i < fires.Length; i++)
            {
                fires[i].color = color;
            }
            fireEff.SetActive(true);
            // The skill-2 values are indexed from 0, so skill level 1 reads value[0] as the fire
            // duration passed to HammerFire.Init.
            fireEff.GetComponent<HammerFire>().Init(GameData.GetTowerSkillData(Constant.TOWER_SKILL.HAMMER, 2).value[Skill2-1]);
            timeFire = 8;
        }
        if (timeFire <= 0)
        {
            isFire = true;
        }
        // The ice roll comes after charges are used, so a successful roll applies to the next
        // attack.
        if (Skill1 > 0 && Constant.HasChance(GameData.GetTowerSkillData(Constant.TOWER_SKILL.HAMMER, 1).value[Skill1 - 1]))
        {
            isIce = true;
        }
        SoundManager.PlaySound("hammer");
	}

    public override void DoUpdate()
    {
        base.DoUpdate();
        // For example, with a fire rate of 2 and timeCount 0.5, per = 0.75, so the hammer sits at
        // y = 0.6 × 0.75 = 0.45 and the charged sprites have alpha 0.75.
        float per = (data.GetBattleFirerate() - timeCount) / data.GetBattleFirerate();
        if (isIce)
        {
            Color color = new Color(1, 1, 1, per);
            for (int i = 0; i < ices.Length; i++)
            {
                ices[i].color = color;
            }
        }
        else if (isFire)
        {
            Color color = new Color(1, 1, 1, per);
            for (int i = 0; i < fires.Length; i++)
            {
                fires[i].color = color;
            }
        }
        hammer.localPosition = new Vector3(-0.015f, 0.6f * per, -0.1f);
        if (Skill2 > 0 && timeFire > 0)
        {
            timeFire -= Time.deltaTime;
        }
    }
}
