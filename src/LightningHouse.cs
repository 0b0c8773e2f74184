/*
 * Scripted lightning strikes on a level, timed by the wave clock. For each timeAttack entry,
 * soldiers play "talk", and 2.5 s later the house sprite fades in over 3 s. A lightning animation
 * then plays at a random path point, or on a random enemy for later strikes. OnExplosion places
 * and arms the explosion at the strike position.
 */
using System.Collections;
using UnityEngine;

public class LightningHouse : MonoBehaviour {
	public SpriteRenderer lightHouse;
	public Animator lightning;
	public Animator groupSoliderAnim;
	public LightningExplosion explosion;
	public int minDamage;
	public int maxDamage;
	public float[] timeAttack;
	public int targetAttack;


	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Index of the next timeAttack entry; it only moves forward, so each entry starts one strike.
	/// </summary>
	int timeCount;

	// Update is called once per frame
	void Update () {
		if (timeCount < timeAttack.Length) {
			// With timeAttack {10, 40}, the first strike starts once TimeCount exceeds 13.
			if (timeAttack[timeCount] < WaveManager.Instance.TimeCount - 3) {
				timeCount++;
				// Passed after the increment, so strikes are numbered from 1; strike targetAttack
				// and later aim at enemies.
				StartCoroutine(StartAttack(timeCount));
			}
		}
	}
	IEnumerator StartAttack(int index) {
		groupSoliderAnim.SetTrigger("talk");
		yield return new WaitForSeconds(2.5f);
		Attack(index);
	}

	void Attack(int index) {
		LeanTween.value(gameObject, 0, 1, 3).setOnUpdate((float value) => {
			Color color = new Color(1f, 1f, 1f, value);
			lightHouse.color = color;
		}).setOnComplete(() => {
			lightHouse.color = new Color(1f, 1f, 1f, 0f);
			if (index >= targetAttack) {
				TargetAttack();
			}
			else {
				RandomAttack();
			}
		});
	}

	void RandomAttack() {
		// Integer Random.Range excludes the upper bound, so "path1" to "path8" can be picked.
		Mr1.PathData path = Mr1.WaypointManager.instance.GetPathData("path" + Random.Range(1, 9));
		Vector3 targetPosition = path.linePoints[Random.Range(0, path.linePoints.Count)];

		lightning.gameObject.SetActive(true);
		lightning.transform.position = targetPosition;
		lightning.Play("lazer", 0, 0);

		SoundManager.PlaySound("lightning_house");

		groupSoliderAnim.SetTrigger("awake");
	}

	void TargetAttack() {
		if (WaveManager.Instance.listEnemies.Count > 0) {
			EnemyBase enemy = WaveManager.Instance.listEnemies[Random.Range(0, WaveManager.Instance.listEnemies.Count)];
			Vector3 targetPosition = enemy.transform.position;

			lightning.gameObject.SetActive(true);
			lightning.transform.position = targetPosition;
			lightning.Play("lazer", 0, 0);

			SoundManager.PlaySound("lightning_house");

			groupSoliderAnim.SetTrigger("awake");
		}
		else {
			// With no enemies alive, a targeted strike falls back to a random path point.
			RandomAttack();
		}
	}

	void OnExplosion() {
		explosion.transform.position = lightning.transform.position;
		explosion.gameObject.SetActive(true);
		// maxDamage is excluded, so damage runs from minDamage to maxDamage - 1.
		explosion.Init(Random.Range(minDamage, maxDamage));
	}
}
