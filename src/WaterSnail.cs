/*
 * A water enemy that enlarges the first time its health drops below half. While enlarged, incoming
 * damage heals it instead of hurting it. After a timer it goes back to swimming if in water, or to
 * attacking otherwise. OnChangeState sets that timer to 6 seconds for SWIM and 3 for every other
 * state.
 */
using UnityEngine;

public class WaterSnail : WaterSmall
{
    public ParticleSystem effHeal;
    bool isHeal;
    float timeHideCount;
    public float timeHide = 3f;

    #region method
    public override void Init(string pathName, int index = 0, bool includeCoin = true)
    {
        base.Init(pathName, index, includeCoin);
        // Clearing isHeal here re-arms the half-health trigger for a reused snail.
        isHeal = false;
        timeHideCount = 0; 
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        // isHeal keeps this from firing again until Init resets it.
        if (!isHeal && unitBody.Health < unitBody.healthMax / 2)
        {
            State = STATE.ENLARGE;
            isHeal = true;
            effHeal.Play();
        }

        // Entering ENLARGE sets timeHide to 3 through OnChangeState, so the enlarged state lasts
        // about 3 seconds.
        if (State == STATE.ENLARGE)
        {
            timeHideCount += Time.deltaTime;
            if (timeHideCount >= timeHide)
            {
                timeHideCount = 0;
                if (inWater)
                {
                    target = null;
                    State = STATE.SWIM;
                }
                else
                {
                    State = STATE.ATTACK;
                }
            }
        }
    }

    protected override void OnChangeState()
    {
        base.OnChangeState();

        if (State == STATE.ENLARGE)
        {
            anim.Play("chuivo");
        }

        if (State == STATE.SWIM)
        {
            timeHide = 6;
        }
        else
        {
            timeHide = 3;
        }
    }

    public override void TakeDamage(int damage, SoundText.TEXT textSfx = SoundText.TEXT.MAX, float ignoreArmor = 0, UnitBody aBody = null)
    {
        if (State == STATE.ENLARGE)
        {
            // Damage is added rather than subtracted. For example, a 5-damage hit raises Health by
            // 5.
            unitBody.Health += damage;
        }
        else
        {
            base.TakeDamage(damage, textSfx, ignoreArmor, aBody);
        }
    }

    public override void SpawnBlood() {
        // No blood puddle is spawned while the snail is in water.
        if (inWater)
        {
            return;
        }

        Transform blood = MyPool.SpawnObj("Effects", "Fx_BloodPuddle", transform.position, Quaternion.Euler(Vector3.right * 35));
        var main = blood.GetComponent<ParticleSystem>().main;
        main.startSize = 0.4f;
        main.startColor = new Color(0.46f, 0.46f, 0.576f, 0.6f);
    } 
    #endregion
}
