/*
 * Short area hit. Init enables the trigger collider for 0.1 s so overlapping enemies take the
 * damage, shows a SHOCK text above it, and hides the object after 1 s.
 */
using UnityEngine;

public class LightningExplosion : MonoBehaviour {
	int damage;
	SoundText.TEXT eff = SoundText.TEXT.SHOCK;

	public void Init(int _damage) {
		damage = _damage;
		GetComponent<Collider2D>().enabled = true;
		// The brief collider window limits hits to enemies overlapping just after Init.
		Invoke("HideCollider", 0.1f);

		var txt = MyPool.SpawnObj("Effects", "SoundText", transform.position + Vector3.up * 0.5f, Quaternion.identity).GetComponent<SoundText>();
		txt.Init(eff, transform.position + Vector3.up * 0.5f);

		Invoke("Hide", 1f);
	}


	public void HideCollider() {
		GetComponent<Collider2D>().enabled = false;
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	void OnTriggerEnter2D(Collider2D col) {
		var aEnemy = col.GetComponent<EnemyBase>();
		if (aEnemy != null) {
			aEnemy.TakeDamage(damage, SoundText.TEXT.MAX, 0);
		}
	}
}
