using UnityEngine;

/// <summary>
/// The LASER tower. A LightningBulletNormal beam stays on its target; each attack sends a
/// LightningBullet that hops on as many times as the tower's level and may shock by skill 1.
/// </summary>
public class LightningTower : TowerBase
{
    public Transform attackPoint;

    EnemyBase target;
    LightningBulletNormal beam;

    public override void DoUpdate()
    {
        if (target != null && (target.IsDeath() || !AttackRange.listEnemy.Contains(target)))
        {
            target = null;
            MyPool.DespawnObj("Bullets", beam.transform);
        }
        if (target == null)
        {
            for (int i = 0; i < AttackRange.listEnemy.Count; i++)
            {
                if (!AttackRange.listEnemy[i].IsDeath())
                {
                    target = AttackRange.listEnemy[i];
                    beam = MyPool.SpawnObj("Bullets", "LightningBulletNormal", attackPoint.position, Quaternion.identity).GetComponent<LightningBulletNormal>();
                    beam.Init(target);
                    break;
                }
            }
        }
        base.DoUpdate();
    }

    public override void Attack()
    {
        base.Attack();
        if (target == null)
        {
            return;
        }
        float shock = 0;
        if (Skill1 > 0)
        {
            shock = GameData.GetTowerSkillData(Constant.TOWER_SKILL.LASER, 1).value[Skill1 - 1];
        }
        Transform bullet = MyPool.SpawnObj("Bullets", "LightningBullet", attackPoint.position, Quaternion.identity);
        bullet.GetComponent<LightningBullet>().Init(GetDamage(), target, data.level, shock);
    }
}
