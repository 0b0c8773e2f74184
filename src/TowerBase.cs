using UnityEngine;

/// <summary>
/// A tower of the type and level set on its prefab. timeCount rises to the fire rate; then Attack
/// runs as soon as an enemy is in range.
/// </summary>
public class TowerBase : MonoBehaviour
{
    public Constant.TOWER_TYPE type;
    public int level = 1;
    public TowerRange AttackRange;

    [System.NonSerialized]
    public TowerData data;
    [System.NonSerialized]
    public float timeCount;
    /// <summary>Seconds left of a TowerBuff, which doubles the reload speed.</summary>
    [System.NonSerialized]
    public float timeBuff;

    protected int skill1;
    protected int skill2;
    protected int skill3;
    public int Skill1 { get { return skill1; } }
    public int Skill2 { get { return skill2; } }
    public int Skill3 { get { return skill3; } }

    void Awake()
    {
        data = GameData.GetInstance().GetTowerData(type, level);
    }

    void Update()
    {
        DoUpdate();
    }

    public virtual void DoUpdate()
    {
        float dt = timeBuff > 0 ? Time.deltaTime * 2 : Time.deltaTime;
        timeBuff -= Time.deltaTime;
        timeCount = Mathf.Min(timeCount + dt, data.GetBattleFirerate());
        if (timeCount >= data.GetBattleFirerate() && AttackRange.listEnemy.Count > 0)
        {
            Attack();
        }
    }

    public virtual void Attack()
    {
        timeCount = 0;
    }

    public int GetDamage()
    {
        return data.GetDamage();
    }

    /// <summary>A skill stops at the three levels its data has.</summary>
    public virtual void UpgradeSkill(int index)
    {
        switch (index)
        {
            case 1:
                skill1 = Mathf.Min(skill1 + 1, 3);
                break;
            case 2:
                skill2 = Mathf.Min(skill2 + 1, 3);
                break;
            case 3:
                skill3 = Mathf.Min(skill3 + 1, 3);
                break;
        }
    }
}
