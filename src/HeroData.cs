/// <summary>
/// One hero, read from Datas/herodata.xml. Stats grow with the hero's level; each of the five
/// skills has a value and a cooldown per skill level.
/// </summary>
[System.Serializable]
public class HeroData
{
    public enum HERO_TYPE { CAPTAIN_LEO, ZACK, NOVA, PODI }

    [System.Serializable]
    public class HeroSkill
    {
        public float[] value;
        public float[] timeSpawn;
    }

    public HERO_TYPE type;
    public int damage;
    public int health;
    public float armor;
    public float fireRate;
    public float velocity;
    public float range;
    public HeroSkill[] heroSkills;

    /// <summary>+10% of the base per level above 1.</summary>
    public int GetDamage(int level)
    {
        return (int)(damage * (1 + 0.1f * (level - 1)));
    }

    public int GetHealth(int level)
    {
        return (int)(health * (1 + 0.1f * (level - 1)));
    }

    /// <summary>+0.01 per level above 1.</summary>
    public float GetArmor(int level)
    {
        return armor + 0.01f * (level - 1);
    }
}
