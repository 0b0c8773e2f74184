using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A missile at a random ally body: it flies to where the body was at launch (or follows it when
/// isFollow) and hurts the ally bodies within range there.
/// </summary>
public class TargerMissile : MonoBehaviour
{
    public float speed = 3f;
    public float range = 0.5f;

    int damage;
    bool isFollow;
    UnitBody target;
    Vector3 mark;

    public void Init(int _damage, bool _isFollow)
    {
        damage = _damage;
        isFollow = _isFollow;
        List<UnitBody> bodies = BuffZone.GetBodies(transform.position, float.MaxValue);
        if (bodies.Count == 0)
        {
            MyPool.DespawnObj("Bullets", transform);
            return;
        }
        target = bodies[Random.Range(0, bodies.Count)];
        mark = target.transform.position;
    }

    void Update()
    {
        if (isFollow && target.Health > 0)
        {
            mark = target.transform.position;
        }
        transform.position = Vector3.MoveTowards(transform.position, mark, speed * Time.deltaTime);
        if (transform.position == mark)
        {
            EnemyExplosion.Hurt(mark, range, damage);
            MyPool.DespawnObj("Bullets", transform);
        }
    }
}
