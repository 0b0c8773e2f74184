using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enemy's burst: Init hurts the ally bodies within range once.
/// </summary>
public class EnemyExplosion : MonoBehaviour
{
    public float range = 1f;

    public void Init(int damage)
    {
        List<UnitBody> bodies = BuffZone.GetBodies(transform.position, range);
        for (int i = 0; i < bodies.Count; i++)
        {
            bodies[i].TakeDamage(damage);
        }
    }
}
