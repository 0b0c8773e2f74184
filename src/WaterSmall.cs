using UnityEngine;

/// <summary>
/// Enemy that swims (SWIM) while it overlaps water, an object tagged "Water", and walks elsewhere.
/// </summary>
public class WaterSmall : EnemyBase
{
    public bool inWater;

    public override void DoUpdate()
    {
        if (inWater && State == STATE.MOVE)
        {
            State = STATE.SWIM;
        }
        else if (!inWater && State == STATE.SWIM)
        {
            State = STATE.MOVE;
        }
        base.DoUpdate();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Water")
        {
            inWater = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Water")
        {
            inWater = false;
        }
    }
}
