/*
 * A cave that starts locked behind a gate and absorbs damage until its health drops to 0, then
 * unlocks. Once unlocked, Update plays "out" each time WaveManager.TimeCount passes the next entry
 * of timeAttack, so entries are read in ascending order. AttackAct fires three bullets toward
 * endPoint. Unlock fades the gate sprite, stops its particles and skips attack times that have
 * already passed.
 */
using UnityEngine;
using Anima2D;

public class CaveController : MonoBehaviour
{
    public Animator anim;

    public GameObject gateLock;

    public Transform attackPoint;
    public Transform endPoint;

    public int health;
    public int[] timeAttack;
    public bool isLock = true;
    private int timeCount;

	void Start ()
    {
	    if (isLock)
        {
            gateLock.SetActive(true);
            anim.gameObject.SetActive(false);
        }else
        {
            gateLock.SetActive(false);
            anim.gameObject.SetActive(true);
            anim.Play("idle");
        }
	}
	
    void Update ()
    {
	    // timeCount indexes timeAttack; for example, with {10, 30} the cave plays "out" once time
	    // passes 10, then waits for 30.
	    if (!isLock && timeCount < timeAttack.Length && WaveManager.Instance.TimeCount > timeAttack[timeCount])
        {
            anim.Play("out");
            timeCount++;
        }
	}

    void AttackAct ()
    {
        // All three bullets spawn at the same point and are initialised with the same endPoint.
        for (int i = 0; i < 3; i++)
        {
            Transform bullet = MyPool.SpawnObj("World1", "MonsterBullet", attackPoint.position, Quaternion.identity);
            bullet.GetComponent<MonsterBullet>().Init(endPoint);
        }
    }

    void TakeDamage (int damage)
    {
        // Damage counts only while locked; hits after unlocking are ignored.
        if (isLock)
        {
            health -= damage;

            if (health <= 0)
            {
                Unlock();
            }
        }
    }

    void Unlock ()
    {
        isLock = false;

        // Fades the gate's alpha from 1 to 0 over one second.
        LeanTween.value(gameObject, 1f, 0f, 1f).setOnUpdate((float value) =>
        {
            Color color = new Color(1, 1, 1, value);
            gateLock.GetComponentInChildren<SpriteMeshInstance>().color = color;
        });

        gateLock.GetComponentInChildren<ParticleSystem>().Stop();

        anim.gameObject.SetActive(true);
        anim.Play("idle");
        // For example, unlocking at time 20 with {10, 30, 50} sets timeCount to 1, so the attack
        // at 10 is not replayed.
        for (int i = 0; i < timeAttack.Length; i++)
        {
            if (timeAttack[i] < WaveManager.Instance.TimeCount)
            {
                timeCount = i + 1;
			}
		}
	}
}
