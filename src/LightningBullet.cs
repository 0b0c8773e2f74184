/*
 * Chain-lightning projectile drawn with a LineRenderer. After Init, the end point eases toward the
 * target, and on arrival the bullet deals damage, may shock, and may spawn one further bullet at a
 * nearby enemy. The start point then eases after the end point, and the bullet returns to the
 * pool. Each hop carries 70% of the damage and one less remaining count.
 */
using UnityEngine;

public class LightningBullet : MonoBehaviour {
	public Transform startPoint;
	public Transform endPoint;

	int damage;
	EnemyBase target;

	int count;

	public void Start() {
		GetComponent<LineRenderer>().sortingLayerName = "Bullets";
	}

	//0 move to target
	//1 move away to target
	int step;

	float shockChance;
	bool canShock;

	public void Init(int pDamage, EnemyBase pTarget, int pCount, float _shockChance = 0f) {
		damage = pDamage;
		target = pTarget;

		count = pCount;

		step = 0;

		// Both ends reset to the bullet's origin because pooled instances are reused.
		startPoint.localPosition = Vector3.zero;
		endPoint.localPosition = Vector3.zero;

		shockChance = _shockChance;
		// The shock chance is rolled once per bullet, not on each frame.
		canShock = Constant.HasChance(shockChance);
	}

	void Update() {
		if (target != null) {
			if (step == 0) {
				// Lerping by 12*deltaTime covers a fixed fraction of the remaining gap each frame,
				// so the end slows near the target and the 0.15 threshold ends the approach.
				endPoint.position = Vector3.Lerp(endPoint.position, target.centerPoint.position, 12 * Time.deltaTime);

				if (Vector2.Distance(endPoint.position, target.centerPoint.position) < 0.15f) {
					MyPool.SpawnObj("Effects", "LightningMuzzle", target.centerPoint.position, Quaternion.identity);

					float slowSpeed = 0f;
					if (GameManager.instance.laserLevel >= 2) {
						slowSpeed = 0.1f;
					}

					target.GetComponent<EnemyBase>().TakeDamage(damage, SoundText.TEXT.ZEEE, slowSpeed);

					if (canShock) {
						target.InitShock();
					}

					// A count of 3 gives two more hops: this bullet spawns one with count 2, and
					// that one spawns one with count 1, which stops. Only the first living enemy
					// within 1 unit is chosen, so the chain never branches.
					if (count > 1) {
						for (int i = 0; i < WaveManager.Instance.listEnemies.Count; i++) {
							if (WaveManager.Instance.listEnemies[i] != target && WaveManager.Instance.listEnemies[i].IsDeath() == false) {
								if (Vector2.Distance(target.centerPoint.position, WaveManager.Instance.listEnemies[i].centerPoint.position) < 1) {
									count--;
									var aBullet = MyPool.SpawnObj("Bullets", "LightningBullet", target.centerPoint.position, Quaternion.identity);
									// Damage 100 becomes 70, then 49 after int truncation.
									aBullet.GetComponent<LightningBullet>().Init((int)(damage * 0.7f), WaveManager.Instance.listEnemies[i], count, shockChance);
									break;
								}
							}
						}
					}	

					// Step 1 makes later frames retract the line instead of hitting again.
					step = 1;
				}
			}
			else {
				startPoint.position = Vector3.Lerp(startPoint.position, endPoint.position, 12 * Time.deltaTime);

				if (Vector2.Distance(endPoint.position, startPoint.position) < 0.1f) {
					MyPool.DespawnObj("Bullets", transform);
				}
			}
		}
	}
}
