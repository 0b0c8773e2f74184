using UnityEngine;

/// <summary>
/// A hero's shot: after Init it flies to the enemy's centre and hurts it there (freezing it for
/// freezeTime when that is set, as on the skill-3 shot), then despawns; it despawns at once if the
/// enemy is already dead.
/// </summary>
public class AllyBullet : MonoBehaviour
{
    public float speed = 10;
    public float freezeTime;
    public string poolName = "CAPTAIN_LEO";

    EnemyBase target;
    int damage;
    UnitBody body;
    bool isInit;

    void OnEnable()
    {
        isInit = false;
    }

    public void Init(EnemyBase pTarget, int pDamage, UnitBody pBody)
    {
        target = pTarget;
        damage = pDamage;
        body = pBody;
        isInit = true;
    }

    void Update()
    {
        if (!isInit)
        {
            return;
        }
        if (target == null || target.IsDeath())
        {
            MyPool.DespawnObj(poolName, transform);
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target.centerPoint.position, speed * Time.deltaTime);
        if (transform.position == target.centerPoint.position)
        {
            target.TakeDamage(damage, SoundText.TEXT.MAX, 0, body);
            if (freezeTime > 0)
            {
                target.InitFreeze(freezeTime);
            }
            MyPool.DespawnObj(poolName, transform);
        }
    }
}
