/*
 * Resets the world rotation to zero every frame, so the object stays upright whatever its parent
 * does.
 */
using UnityEngine;

public class LockRotate : MonoBehaviour {
	void Update () {
		if (transform.eulerAngles != Vector3.zero) {
			transform.eulerAngles = Vector3.zero;
		}
	}
}
