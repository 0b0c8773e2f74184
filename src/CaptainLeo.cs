/*
 * Ranged hero with five skills. Each skill is gated by skillLevel, where 0 means not learned, and
 * by a timer in skillTimeCount that DoUpdate charges up to that level's timeSpawn. When a ranged
 * attack starts, skills 1, 3 and 5 are tried in that order before falling back to the normal shot.
 * Skill 2 is triggered from idle and dashes to the target. Skill 4 only sets body.damageExchance
 * in Init. Skill1, Skill2 and FrezeeShoot spawn the projectiles and effects, and the skill update
 * methods return to IDLE once the animator reaches idle. Using a skill subtracts one period, so
 * extra charge carries over.
 */
using UnityEngine;
using System.Collections;

public class CaptainLeo : HeroUnit
{
    public Transform attackPoint;
    public ParticleSystem muzzle;
    public Transform skill5Point;

    Transform skill4Bullet;
    /// <summary>
    /// Times the skill 2 state; it resets to 0 each time it reaches one second.
    /// </summary>
    float skill2Count;
    
    public override void AttackRange ()
    {
        base.AttackRange();
        muzzle.Play();
        Transform goBullet = MyPool.SpawnObj("CAPTAIN_LEO", "LeoBullet", attackPoint.position, Quaternion.identity);
        // The normal shot uses data.GetDamage(level), while the frozen shot uses GetDamage().
        goBullet.GetComponent<AllyBullet>().Init(rangeTarget, data.GetDamage(level), body);
    }

    public override void OnAttackUpdate ()
    {
        base.OnAttackUpdate ();
    }

    public override void Init ()
    {
        base.Init ();
        // Skill arrays are indexed by skillLevel - 1, so level 1 reads the first entry.
        if (skillLevel[3] > 0)
            body.damageExchance = data.heroSkills[3].value[skillLevel[3] - 1];
    }

    protected override void StartAttackRange ()
    {
        // Only one skill fires per attack start, in priority order skill 1, skill 3, skill 5.
        if (skillLevel[0] > 0 && skillTimeCount[0] >= data.heroSkills[0].timeSpawn[skillLevel[0] - 1])
        {
            anim.Play("skill1");
            State = STATE.SKILL1;
            // Turns the animator to face the target with a y rotation of 0 or 180; equal x
            // positions leave facing unchanged.
            if (model.position.x < rangeTarget.transform.position.x)
            {
                anim.transform.eulerAngles = Vector3.zero;
            }else if (model.position.x > rangeTarget.transform.position.x)
            {
                anim.transform.eulerAngles = Vector3.up * 180f;
            }
            // Subtracting instead of zeroing keeps overshoot; for example, timeSpawn 5 and a count
            // of 5.02 leave 0.02.
            skillTimeCount[0] -= data.heroSkills[0].timeSpawn[skillLevel[0] - 1];
        }else if (skillLevel[2] > 0 && skillTimeCount[2] >= data.heroSkills[2].timeSpawn[skillLevel[2] - 1])
        {
            anim.Play("frezee");
            State = STATE.SKILL3;
            if (model.position.x < rangeTarget.transform.position.x)
            {
                anim.transform.eulerAngles = Vector3.zero;
            }else if (model.position.x > rangeTarget.transform.position.x)
            {
                anim.transform.eulerAngles = Vector3.up * 180f;
            }
            skillTimeCount[2] -= data.heroSkills[2].timeSpawn[skillLevel[2] - 1];
        }else if (skillLevel[4] > 0 && skillTimeCount[4] >= data.heroSkills[4].timeSpawn[skillLevel[4] - 1])
        {
            // Skill 5 reuses the skill1 animation; Skill1 tells them apart by State.
            anim.Play("skill1");
            State = STATE.SKILL5;
            if (model.position.x < rangeTarget.transform.position.x)
            {
                anim.transform.eulerAngles = Vector3.zero;
            }
            else if (model.position.x > rangeTarget.transform.position.x)
            {
                anim.transform.eulerAngles = Vector3.up * 180f;
            }
            skillTimeCount[4] -= data.heroSkills[4].timeSpawn[skillLevel[4] - 1];
        }
        else
        {
            base.StartAttackRange ();
        }
    }

    void FrezeeShoot ()
    {
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot ()
    {
        Transform aBullet = MyPool.SpawnObj("CAPTAIN_LEO", "LeoBulletSkill3", attackPoint.position, Quaternion.identity);
        // After a 0.3 s delay, the bullet is given whatever rangeTarget is at that moment.
        yield return new WaitForSeconds(0.3f);
        aBullet.GetComponent<AllyBullet>().Init(rangeTarget, GetDamage(), body);
    }

    public override void DoUpdate ()
    {
        base.DoUpdate ();
        // Each timer charges only while below its timeSpawn, so it can overshoot by at most one
        // frame; index 3 is never charged.
        if (skillLevel[0] > 0 && skillTimeCount[0] < data.heroSkills[0].timeSpawn[skillLevel[0] - 1])
        {
            skillTimeCount[0] += Time.deltaTime;
        }

        if (skillLevel[1] > 0 && skillTimeCount[1] < data.heroSkills[1].timeSpawn[skillLevel[1] - 1])
        {
            skillTimeCount[1] += Time.deltaTime;
        }

        if (skillLevel[2] > 0 && skillTimeCount[2] < data.heroSkills[2].timeSpawn[skillLevel[2] - 1])
        {
            skillTimeCount[2] += Time.deltaTime;
        }

        if (skillLevel[4] > 0 && skillTimeCount[4] < data.heroSkills[4].timeSpawn[skillLevel[4] - 1])
        {
            skillTimeCount[4] += Time.deltaTime;
        }
    }

    public void Skill1 ()
    {
        if (State == STATE.SKILL1)
        {
            Transform boom = MyPool.SpawnObj("CAPTAIN_LEO", "LeoBoom", skill5Point.position, Quaternion.identity);
            // Skill 1 lobs a CanonBoom from skill5Point to the target, using the level-0 sprite
            // and the skill's value as damage.
            boom.GetComponent<CanonBoom>().Init((int)data.heroSkills[0].value[skillLevel[0] - 1], rangeTarget.transform.position, 0);
        }else
        {
            // Any other state, such as SKILL5, drops the explosion directly on the target.
            Transform goBoom = MyPool.SpawnObj("CAPTAIN_LEO", "LeoExplosion", rangeTarget.transform.position, Quaternion.identity);
            goBoom.GetComponent<Explosion>().Init((int)data.heroSkills[4].value[skillLevel[4] - 1], false, 1);
        }
    }

    public override void OnSkill4Update ()
    {
        base.OnSkill4Update ();
        
    }
    
    public override void OnSkill3Update ()
    {
        base.OnSkill3Update ();
        
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            State = STATE.IDLE;
        }
    }

    public override void OnSkill5Update ()
    {
        base.OnSkill5Update ();
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            State = STATE.IDLE;
        }
    }

    public override void OnSkill1Update ()
    {
        base.OnSkill1Update ();
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            State = STATE.IDLE;
        }
    }

    public override void OnIdleUpdate ()
    {
        base.OnIdleUpdate ();

        // Skill 2 starts only from idle, with a living target and a full charge.
        if (_target != null && !_target.IsDeath() && skillLevel[1] > 0 && skillTimeCount[1] >= data.heroSkills[1].timeSpawn[skillLevel[1] - 1])
        {
            State = STATE.SKILL2;
            anim.Play("skill2");
            // From the left, the hero moves onto opponentPoint; otherwise it stops 0.5 units to
            // the right of it, over a 0.5 s tween.
            if (transform.position.x < _target.opponentPoint.position.x)
            {
                LeanTween.move(model.gameObject, _target.opponentPoint.position, 0.5f);
            }else
            {
                LeanTween.move(model.gameObject, _target.opponentPoint.position + Vector3.right * 0.5f, 0.5f);
            }
            skillTimeCount[1] -= data.heroSkills[1].timeSpawn[skillLevel[1] - 1];
        }
    }

    public override void OnSkill2Update ()
    {
        base.OnSkill2Update ();
        
        skill2Count  += Time.deltaTime;
        // The skill 2 state ends one second after it starts, whatever the animation is doing.
        if (skill2Count >= 1)
        {
            skill2Count = 0;
            State = STATE.IDLE;
        }
    }

    public void Skill2 ()
    {
        // The shockwave is placed 0.3 units along the animator's right, which flips with facing;
        // its position is set again after spawning.
        Transform shockwave = MyPool.SpawnObj("Effects", "ShockWave", anim.transform.position + anim.transform.right*0.3f, Quaternion.Euler(new Vector3(45, 0, 0)));
        shockwave.position = anim.transform.position + anim.transform.right*0.3f;
        shockwave.GetComponent<Explosion>().Init((int)data.heroSkills[1].value[skillLevel[1] - 1], true, 2);
    }
}
