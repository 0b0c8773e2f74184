/*
 * A hero that shoots its range target, with skills driven by five skill levels in hero data. Skill
 * 0 adds health, skill 1 reflects damage and skill 2 doubles damage at low health. Skills 3 and 4
 * are timed buffs. DoUpdate accumulates their timers and, when one is ready and the hero is
 * attacking or idle, switches to SKILL4 or SKILL5 and plays "buff". buff() then either places the
 * slow zone or buffs every body in buffZone, depending on which of those states is active.
 */
using UnityEngine;

public class Zack : HeroUnit
{
    public Animator muzzle;
    public ZackSlowZone zone;
    public BuffZone buffZone;

    #region method

    public override void AttackRange()
    {
        base.AttackRange();
        muzzle.Play("play", 0, 0);

        if (rangeTarget != null)
        {
            rangeTarget.TakeDamage(GetDamage(), SoundText.TEXT.KEEE, 0, body);
        }

        SoundManager.PlaySound("zack_shoot");
    }

    public override int GetDamage()
    {
        int dmg = data.GetDamage(level);
        // A skill at level L reads value[L-1], and level 0 means the skill is not learned. Casting
        // Health to float avoids integer division. For example, 25/100 = 0.25 is at or below a 0.3
        // threshold, so damage doubles.
        if (skillLevel[2] > 0 && ((float)body.Health / body.healthMax) <= data.heroSkills[2].value[skillLevel[2] - 1])
        {
            dmg *= 2;
        }
        
        return dmg;
    }

    public override void Init()
    {
        base.Init();
        // level and data must be set before body.Init, because GetDamage reads both.
        level = Constant.GetHeroLevel(heroType);
        exp = Constant.GetHeroExp(heroType);
        data = GameData.GetInstance().heroDic[heroType.ToString()];
        int health = data.GetHealth(level);
        if (skillLevel[0] > 0)
        {
            health += (int)data.heroSkills[0].value[skillLevel[0] - 1];
        }
        body.Init(gameObject, GetDamage(), data.fireRate, health, data.velocity, data.GetArmor(level));
        if (skillLevel[1] > 0)
        {
            body.ReflectDamage = data.heroSkills[1].value[skillLevel[1] - 1];
        }
    }

    public override void DoUpdate()
    {
        base.DoUpdate();
        if (skillLevel[4] > 0)
        {
            // The timer stops at the cooldown and waits until the hero has a target and is
            // attacking or idle.
            if (skillTimeCount[4] < data.heroSkills[4].timeSpawn[skillLevel[4] - 1])
            {
                skillTimeCount[4] += Time.deltaTime;
            }
            else
            {
                if (_target != null || subTarget != null)
                {
                    if (State == STATE.ATTACK || State == STATE.IDLE)
                    {
                        State = STATE.SKILL5;
                        anim.Play("buff");

                        // Subtracting the cooldown instead of zeroing the timer keeps any
                        // overshoot.
                        skillTimeCount[4] -= data.heroSkills[4].timeSpawn[skillLevel[4] - 1];
                    }
                }
            }
        }

        if (skillLevel[3] > 0)
        {
            if (skillTimeCount[3] < data.heroSkills[3].timeSpawn[skillLevel[3] - 1])
            {
                skillTimeCount[3] += Time.deltaTime;
            }
            else
            {
                if (State == STATE.ATTACK || State == STATE.IDLE)
                {
                    State = STATE.SKILL4;
                    anim.Play("buff");

                    skillTimeCount[3] -= data.heroSkills[3].timeSpawn[skillLevel[3] - 1];
                }
            }
        }
    }

    public override void OnSkill5Update()
    {
        // This calls the base class's SKILL4 handler. Both overrides return to IDLE once the
        // animator is back in "idle".
        base.OnSkill4Update();
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            State = STATE.IDLE;
        }
    }

    public override void OnSkill4Update()
    {
        base.OnSkill5Update();
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            State = STATE.IDLE;
        }
    }

    public void buff()
    {
        if (State == STATE.SKILL5)
        {
            // The slow zone is moved to the model and initialised with the slow value for the
            // skill-4 level.
            zone.transform.position = model.transform.position;
            zone.Init(data.heroSkills[4].value[skillLevel[4] - 1]);
        }
        else if (State == STATE.SKILL4)
        {
            for (int i = 0; i < buffZone.listBody.Count; i++)
            {
                // Each body currently in buffZone gets buff 4 with the skill-3 value.
                buffZone.listBody[i].InitBuff(4, data.heroSkills[3].value[skillLevel[3] - 1]);
            }
        }
    } 
    #endregion
}
