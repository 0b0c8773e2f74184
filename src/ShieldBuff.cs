using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shield item: Init shields the ally bodies within range, then the effect goes after a second.
/// </summary>
public class ShieldBuff : MonoBehaviour
{
    public float range = 1f;

    public void Init()
    {
        List<UnitBody> bodies = BuffZone.GetBodies(transform.position, range);
        for (int i = 0; i < bodies.Count; i++)
        {
            bodies[i].InitShield();
        }
        Invoke("Deactive", 1f);
    }

    void Deactive()
    {
        MyPool.DespawnObj("Effects", transform);
    }
}
