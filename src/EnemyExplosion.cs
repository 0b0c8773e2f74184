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
        Hurt(transform.position, range, damage);
    }

    /// <summary>
    /// Hurts the ally bodies within range of pos; the enemies' shots land through it too.
    /// </summary>
    public static void Hurt(Vector3 pos, float range, int damage)
    {
        List<UnitBody> bodies = BuffZone.GetBodies(pos, range);
        for (int i = 0; i < bodies.Count; i++)
        {
            bodies[i].TakeDamage(damage);
        }
    }
}
