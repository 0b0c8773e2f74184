/// <summary>
/// One enemy type, read from Datas/enemydata.xml.
/// </summary>
[System.Serializable]
public class EnemyData
{
    public enum ENEMY_TYPE { WATER_TINY, WATER_SMALL, WATER_SNAIL, WATER_SPAWN }

    public ENEMY_TYPE type;
    public int health;
    public float armor;
    public int damage;
    public float fireRate;
    public float velocity;
    public int coin;
    /// <summary>Hearts taken when it reaches the end of its path.</summary>
    public int heart;
    public float gemChance;
    public int exp;

    public int GetDamage()
    {
        return damage;
    }
}
