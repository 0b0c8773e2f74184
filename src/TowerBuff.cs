using UnityEngine;

/// <summary>
/// The tower boost item: Init doubles the reload speed of the towers within range for time seconds.
/// </summary>
public class TowerBuff : MonoBehaviour
{
    public float range = 1.5f;
    public float time = 10f;

    public void Init()
    {
        TowerBase[] towers = FindObjectsOfType<TowerBase>();
        for (int i = 0; i < towers.Length; i++)
        {
            if (Vector2.Distance(towers[i].transform.position, transform.position) < range)
            {
                towers[i].timeBuff = time;
            }
        }
        Invoke("Deactive", time);
    }

    void Deactive()
    {
        MyPool.DespawnObj("Effects", transform);
    }
}
