/*
 * Summoned robot of a Nova controller. Melee hits deal level-based random damage to target or
 * subTarget. On death it clears the controller's robot field, and it returns to the "NOVA" pool 2
 * s later.
 */
using UnityEngine;

public class MegaTone : SummonUnit {
	public Nova controller;

	float deathTime;

	int level;

	public void Init(Nova _controller, int _level) {
		controller = _controller;
		level = _level;
	}

	int GetDamage() {
		int damage = 100;

		// The integer ranges exclude the top, so level 2 deals 100-199; levels outside 1-3 keep
		// 100.
		switch (level) {
		case 1:
			damage = Random.Range(50, 100);
			break;
		case 2:
			damage = Random.Range(100, 200);
			break;
		case 3:
			damage = Random.Range(150, 400);
			break;
		}

		return damage;
	}

	protected override void MeleeAttack() {
		if (target != null) {
			target.TakeDamage(GetDamage(), SoundText.TEXT.ZEEE, 0, body);
		}
		else if (subTarget != null) {
			subTarget.TakeDamage(GetDamage(), SoundText.TEXT.ZEEE, 0, body);
		}
	}

	public override void OnDeathUpdate() {
		base.OnDeathUpdate();

		deathTime += Time.deltaTime;
		if (deathTime > 2f) {
			Deactive();
		}
	}
	public override void OnChangeState() {
		base.OnChangeState();

		if (State == STATE.DEATH) {
			controller.robot = null;
		}
	}

	public override void Deactive() {
		base.Deactive();
		// Reset so the next pooled reuse waits the full 2 s again.
		deathTime = 0;
		MyPool.DespawnObj("NOVA", transform);
	}
}
