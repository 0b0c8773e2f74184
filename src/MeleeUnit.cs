/*
 * Barracks melee soldier driven by its tower's skill levels. Skill 3 adds a periodic shockwave
 * attack. Skill 2 adds health every second from level 2 and a chance to revive at zero health from
 * level 3.
 */
using UnityEngine;

public class MeleeUnit : BarrackUnit {
	float timeCountRecovery;
	/// <summary>
	/// Countdown to the next skill attack, reset to timeAttackSkill on spawn, on Init and after
	/// each use.
	/// </summary>
	float timeCountAttack = 15f;
	public float timeAttackSkill = 10f;

	public override void ReSpawn() {
		base.ReSpawn();

		timeCountAttack = timeAttackSkill;
	}

	public override void Init(BarrackTower _controller, int _damage, float _fireRate, int _healthMax, float _speed, float armor, float timeSpawn) {
		base.Init(_controller, _damage, _fireRate, _healthMax, _speed, armor, timeSpawn);

		timeCountAttack = timeAttackSkill;
	}

	public override void Attack() {
		if (controller.Skill3 > 0 && timeCountAttack <= 0) {
			anim.Play("danhskill");
			timeCountAttack = timeAttackSkill;
		}
		else {
			anim.Play("danh");
		}
	}

	void AttackSkillAct() {
		var anObj = MyPool.SpawnObj("Effects", "ShockWave", anim.transform.position + anim.transform.right * 0.3f, Quaternion.Euler(new Vector3(45f, 0, 0)));
		anObj.position = anim.transform.position + anim.transform.right * 0.3f;


		if (controller.Skill3 > 2) {
			int t = Random.Range(0, 10000);
			// The chance is out of 10000: a value[2] of 0.25 succeeds when t is below 2500, and
			// the explosion is then initialised with true instead of false.
			if (t < 10000f * GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 3).value[2]) {
				anObj.GetComponent<Explosion>().Init(GetDamage(), true, 1f);
				return;
			}
		}

		anObj.GetComponent<Explosion>().Init(GetDamage(), false, 1f);
	}

	protected override void DoUpdate() {
		base.DoUpdate();

		// The cooldown runs only once skill 3 is learned.
		if (controller.Skill3 > 0 && timeCountAttack > 0f) {
			timeCountAttack -= Time.deltaTime;
		}

		if (controller.Skill2 > 1 && State != STATE.DEATH) {
			timeCountRecovery += Time.deltaTime;
			// Subtracting 1 keeps leftover time, so a 1.3 s frame gives one tick and carries 0.3
			// s.
			if (timeCountRecovery >= 1) {
				timeCountRecovery -= 1;
				body.Health += (int)GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 2).value[1];
			}
		}
	}

	public void OnUpgradeArmor(float percent) {
		body.armor += percent;
	}

	public override void CheckDeath() {
		if (body.Health <= 0 && State != STATE.DEATH) {
			if (controller.Skill2 > 2) {
				int t = Random.Range(0, 10000);
				// A value[2] of 0.1 revives the unit when t is at most 1000, and skips the death.
				if (t <= 10000f * GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 2).value[2]) {
					body.Revive();
					MyPool.SpawnObj("Effects", "LevelUp", transform.position, Quaternion.Euler(Vector3.forward * - 62.86f));
					return;
				}
			}

			// Releases the enemy this unit was fighting by clearing that enemy's target.
			if (_target != null) {
				_target.SetTarget(null);
			}

			State = STATE.DEATH;
		}
	}
}
