using UnityEngine;

/// <summary>
/// Hero who shoots her target; her first skill summons the robot MegaTone from pool "NOVA" whenever
/// none is alive and the skill's cooldown has passed.
/// </summary>
public class Nova : HeroUnit
{
    public MegaTone robot;

    public override void AttackRange()
    {
        base.AttackRange();
        if (rangeTarget != null)
        {
            rangeTarget.TakeDamage(GetDamage(), SoundText.TEXT.MAX, 0, body);
        }
    }

    public override void DoUpdate()
    {
        base.DoUpdate();
        // The cooldown counts only while no robot is out and she lives, so it starts again when the
        // robot dies.
        if (skillLevel[0] > 0 && robot == null && State != STATE.DEATH)
        {
            skillTimeCount[0] += Time.deltaTime;
            if (skillTimeCount[0] >= data.heroSkills[0].timeSpawn[skillLevel[0] - 1])
            {
                skillTimeCount[0] = 0;
                robot = MyPool.SpawnObj("NOVA", "MegaTone", model.position, Quaternion.identity).GetComponent<MegaTone>();
                robot.Init(this, skillLevel[0]);
            }
        }
    }
}
