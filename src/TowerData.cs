/// <summary>
/// One tower type at one level, read from Datas/towerdata.xml.
/// </summary>
[System.Serializable]
public class TowerData
{
    public Constant.TOWER_TYPE type;
    public int level;
    public int damage;
    /// <summary>Seconds between attacks.</summary>
    public float fireRate;

    public float GetBattleFirerate()
    {
        return fireRate;
    }

    public int GetDamage()
    {
        return damage;
    }
}
