/*
 * Boss-ship sequence for a level, with the phases gated by isStart and isMove. Until startWave,
 * missiles fire in pairs at each timeShoot time. From startWave, the gate lifts and the boss
 * follows "bosspath", swapping to a head with a water splash once past x -0.62. At the path end,
 * the mark point and boss ship appear, and 5 s later the object slides away and deactivates.
 */
using System.Collections;
using UnityEngine;

public class Map7Ship : MonoBehaviour {
	bool isStart;
	bool isMove;
	public float[] timeShoot;
	public GameObject markPoint;
	public Transform[] attackPoint;
	public Animator aBoss;
	public Animator aBossShip;
	public GameObject head;
	public int startWave = 3;
	public int minDamage = 50;
	public int maxDamage = 300;

	FollowingPath bossPath;

	public GameObject gate;
	public GameObject light1;

	// Use this for initialization
	void Start () {
		indexShoot = 0;
		bossPath = aBoss.transform.parent.GetComponent<FollowingPath>();
		bossPath.Init("bosspath", 0);
		markPoint.SetActive(false);
	}

	int indexShoot;
	// Update is called once per frame
	void Update () {
		if (isStart == false) {
			if (WaveManager.Instance != null && WaveManager.Instance.CurrentWave >= startWave) {
				light1.SetActive(true);
				// The coroutine sets isStart before its first yield, so this runs once rather than
				// on every frame.
				StartCoroutine(StartBoss());
			}
			// Shots fire only while isStart is false, so timeShoot entries reached after the boss
			// starts never fire.
			if (indexShoot < timeShoot.Length && WaveManager.Instance.TimeCount >= timeShoot[indexShoot]) {
				indexShoot++;
				StartCoroutine(Shoot());
			}
		}
		else if (isMove == false){
			if (bossPath.gameObject.activeInHierarchy) {
				bossPath.Move(0.7f);
			}

			if (bossPath.IsEndPoint()) {
				bossPath.gameObject.SetActive(false);
				isMove = true;
				StartCoroutine(StartMove());
			}

			// Checking head.activeInHierarchy makes the swap and splash happen once.
			if (bossPath.transform.position.x > -0.62f && head.activeInHierarchy == false) {
				head.SetActive(true);
				aBoss.gameObject.SetActive(false);
				MyPool.SpawnObj("World2", "WaterExplode", bossPath.transform.position, Quaternion.identity);
			}
		}
	}

	IEnumerator StartMove() {
		markPoint.SetActive(true);
		aBossShip.gameObject.SetActive(true);
		yield return new WaitForSeconds(5f);

		LeanTween.moveLocal(gameObject, new Vector3(7.3f, -5.12f, 0), 5f).setOnComplete(() => {
			gameObject.SetActive(false);
		});
	}

	IEnumerator StartBoss() {
		isStart = true;
		LeanTween.moveLocalY(gate, gate.transform.localPosition.y + 0.4f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		bossPath.gameObject.SetActive(true);
	}

	IEnumerator Shoot() {
		// Integer Random.Range(0, 2) picks attack point 0 or 1.
		int index = Random.Range(0, 2);
		var aMissile = MyPool.SpawnObj("Bullets", "TargetMissile", attackPoint[index].position, Quaternion.Euler(Vector3.forward * 90)).GetComponent<TargerMissile>();
		aMissile.Init(Random.Range(minDamage, maxDamage), false);

		yield return new WaitForSeconds(0.5f);

		index++;
		// Picks the other point: 0 becomes 1 and stays 1, while 1 becomes 2 and then 0.
		index = index >= 2 ? 0 : 1;
		aMissile = MyPool.SpawnObj("Bullets", "TargetMissile", attackPoint[index].position, Quaternion.Euler(Vector3.forward * 90)).GetComponent<TargerMissile>();
		aMissile.Init(Random.Range(minDamage, maxDamage), false);
	}
}
