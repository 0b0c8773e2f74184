/*
 * Barracks tower whose three skills upgrade all its units. Each call raises one skill level and
 * applies that level's effect, reading values from the ARMOR skill data.
 */
using UnityEngine;

public class MeleeTower : BarrackTower {
	public override void UpgradeSkill(int index) {
		switch (index) {
		case 1:
			skill1++;
			// Level 1 adds value[0] to every unit's armor, and level 2 sets reflected damage to
			// value[1]; higher levels change nothing here.
			if (skill1 == 1) {
				for (int i = 0; i < units.Length; i++) {
					units[i].GetComponent<MeleeUnit>().OnUpgradeArmor(GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 1).value[0]);
				}
			}
			else if (skill1 == 2) {
				for (int i = 0; i < units.Length; i++) {
					units[i].GetComponent<MeleeUnit>().Body.ReflectDamage = GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 1).value[1];
				}
			}
			break;
		case 2:
			skill2++;
			if (skill2 == 1) {
				for (int i = 0; i < units.Length; i++) {
					units[i].GetComponent<MeleeUnit>().Body.healthMax += (int)GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 2).value[0];
					// Both max and current health rise, so units gain the bonus immediately.
					units[i].GetComponent<MeleeUnit>().Body.Health += (int)GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 2).value[0];
				}
			}
			break;
		case 3:
			skill3++;
			if (skill3 == 1) {
				for (int i = 0; i < units.Length; i++) {
					// Sets the skill-attack cooldown used by MeleeUnit; level 2 replaces it with
					// value[1].
					units[i].GetComponent<MeleeUnit>().timeAttackSkill = GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 3).value[0];
				}
			}
			else if (skill3 == 2) {
				for (int i = 0; i < units.Length; i++) {
					units[i].GetComponent<MeleeUnit>().timeAttackSkill = GameData.GetTowerSkillData(Constant.TOWER_SKILL.ARMOR, 3).value[1];
				}
			}
			break;
		}
	}
}
