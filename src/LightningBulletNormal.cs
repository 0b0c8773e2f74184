/*
 * Keeps a LineRenderer's end point on a target enemy's center every frame; Init clears the line's
 * positions and snaps the end point at once.
 */
using UnityEngine;

public class LightningBulletNormal : MonoBehaviour {
	public Transform endPoint;

	EnemyBase target;

	public void Init(EnemyBase _target) {
		GetComponent<LineRenderer>().positionCount = 0;

		target = _target;

		if (target != null) {
			endPoint.position = target.centerPoint.position;
		}
	}

	void Update() {
		if (target != null) {
			endPoint.position = target.centerPoint.position;
		}
	}
}
