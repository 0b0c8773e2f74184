using UnityEngine;

/// <summary>
/// A tower whose soldiers (units, set on the prefab) guard their posts and block the enemies in its
/// range.
/// </summary>
public class BarrackTower : TowerBase
{
    public BarrackUnit[] units;
    public int health = 200;
    public float speed = 1f;
    public float armor;
    public float timeSpawn = 10f;

    void Start()
    {
        for (int i = 0; i < units.Length; i++)
        {
            units[i].gameObject.SetActive(true);
            units[i].Init(this, GetDamage(), data.GetBattleFirerate(), health, speed, armor, timeSpawn);
        }
    }
}
