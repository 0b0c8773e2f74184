/// <summary>
/// One tower skill, read from Datas/skilldata.xml; the callers pick value[] by skill level or use.
/// </summary>
[System.Serializable]
public class TowerSkill
{
    public Constant.TOWER_SKILL type;
    public int index;
    public float[] value;
}
