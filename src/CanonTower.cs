/*
 * Cannon tower whose firing happens in two steps. Attack keeps or picks the nearest ground enemy,
 * stores its position and plays the cannon's attack animation. AttackAct spawns the shell at
 * AttackPoint aimed at the stored position. DoUpdate drops a target that has left the range and
 * slides the boom visual according to cooldown progress.
 */
using UnityEngine;

public class CanonTower : TowerBase
{
	private EnemyBase target;
	public Transform AttackPoint;
	public Transform boom;
    
	public Animator anim;
	public Animator canonAnim;
	
	Vector3 pos = Vector3.zero;

	public override void Attack ()
	{
		base.Attack ();
		// A new target is chosen only when there is none or the current one is dead.
		if (target == null || target.IsDeath ())
		{
			target = Constant.FindNearestEnemyGround (AttackRange.listEnemy);
		}
		if (target != null)
		{
			pos = target.transform.position;
			
			if (canonAnim != null)
            {
                canonAnim.Play("attack");
			}
			
		}
	}

	public void AttackAct ()
	{
		anim.gameObject.SetActive(true);
		anim.Play("Play", 0, 0);
        Transform goBullet = MyPool.SpawnObj("Bullets", "CanonBoom", AttackPoint.position, Quaternion.identity);
       if (target != null)
        {
            // If the target is gone, the shell still flies to the last stored position.
            pos = target.transform.position;
        }
        goBullet.GetComponent<CanonBoom>().Init(GetDamage(), pos, data.level);
	}

	public override void DoUpdate ()
	{
		 base.DoUpdate ();
		 if ( null != target)
        {
            if (!AttackRange.listEnemy.Contains( target ))
            {
                target = null;
            }
        }
		
		// div is the remaining fraction of the fire interval; for example, firerate 2 and
		// timeCount 0.5 give 0.75, placing the boom at y 0.285.
		float div = (data.GetBattleFirerate() - timeCount)/data.GetBattleFirerate();
		boom.localPosition = new Vector3(0.025f, 0.38f * div, 0.01f);
	}
}
