/*
 * A ground-fire area that tracks enemies inside its trigger and, every 0.1 s, sets them on fire
 * and damages them, until the time given to Init runs out and it deactivates itself.
 */
using UnityEngine;
using System.Collections.Generic;
public class HammerFire : MonoBehaviour {

	// Use this for initialization
    public List<EnemyBase> listEnemy;
	void Start () {
        listEnemy = new List<EnemyBase>();
	}

    /// <summary>
    /// Each tick deals (int)(150 × 0.1) = 15 damage, which is 150 per second while an enemy stays
    /// in the area.
    /// </summary>
    int damage = 150;
    public void Init(float time)
    {
        // timeCount resets so a reused object waits a full tick before its first damage.
        Invoke("Deactive", time);
        timeCount = 0;
    }

    void Deactive()
    {
        // Clearing the list means a reused object starts with no enemies from its last use.
        if (gameObject.activeInHierarchy == true)
        {
            listEnemy.Clear();
            gameObject.SetActive(false);
        }
    }

    float timeCount = 0;
    void Update()
    {
        timeCount += Time.deltaTime;
        if(timeCount > 0.1f)
        {
            // Subtracting 0.1 instead of resetting to zero carries the extra time into the next
            // tick. A long frame still causes only one tick in that frame.
            timeCount -= 0.1f;
            for (int i = 0; i < listEnemy.Count; i++)
            {
                listEnemy[i].InitFire();
                listEnemy[i].TakeDamage((int)(damage * 0.1f), SoundText.TEXT.MAX);
            }
        }
    }

    protected void OnTriggerEnter2D(Collider2D col)
    {
        EnemyBase enemy = col.GetComponent<EnemyBase>();
        // The Contains check keeps an enemy from being added twice, which would double its damage
        // per tick.
        if (enemy != null && !listEnemy.Contains(enemy))
        {
            listEnemy.Add(enemy);
        }
    }

    protected void OnTriggerExit2D(Collider2D col)
    {
        EnemyBase enemy = col.GetComponent<EnemyBase>();
        if (enemy != null && listEnemy.Contains(enemy))
        {
            listEnemy.Remove(enemy);
        }
    }
}
