using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area around its object; listBody holds the live ally bodies within range of it.
/// </summary>
public class BuffZone : MonoBehaviour
{
    public float range = 1f;

    public List<UnitBody> listBody { get { return GetBodies(transform.position, range); } }

    /// <summary>
    /// Live bodies within range of pos that belong to no enemy.
    /// </summary>
    public static List<UnitBody> GetBodies(Vector3 pos, float range)
    {
        List<UnitBody> list = new List<UnitBody>();
        for (int i = 0; i < UnitBody.listBody.Count; i++)
        {
            UnitBody body = UnitBody.listBody[i];
            if (body.Health > 0 && body.controller.GetComponent<EnemyBase>() == null && !list.Contains(body)
                && Vector2.Distance(body.transform.position, pos) < range)
            {
                list.Add(body);
            }
        }
        return list;
    }
}
